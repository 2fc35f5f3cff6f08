using System;

namespace IxtaZo.Data
{
    /// <summary>
    /// Marks a property that has no column of its own, so inserts and updates leave it out.
    /// </summary>
    public class ExtentionProperty : Attribute
    {
    }
}
