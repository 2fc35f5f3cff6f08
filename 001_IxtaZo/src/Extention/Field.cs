/*
 * Holds a named value with an optional display name and description. The constructor sets only the
 * name and value, so the display name and description stay null until assigned.
 */
namespace IxtaZo.Extention
{
    public class Field
    {
        private string description;
        private string displayname;
        private string name;
        /// <summary>
        /// Typed as object, so value types are boxed when stored.
        /// </summary>
        private object val;

        public Field(string name, object val)
        {
            this.Name = name;
            this.Value = val;
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public string DisplayName
        {
            get { return this.displayname; }
            set { this.displayname = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public object Value
        {
            get { return this.val; }
            set { this.val = value; }
        }
    }
}
