using System;

namespace IxtaZo.Data
{
    /// <summary>
    /// Names the table an entity class maps to; without it the class name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DbTable : Attribute
    {
        public DbTable(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }
}
