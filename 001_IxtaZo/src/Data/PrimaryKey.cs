/*
 * An attribute with no members, so it carries no data and no behavior.
 */
using System;

namespace IxtaZo.Data
{
    public class PrimaryKey : Attribute
    {
    }
}
