// Stand-in for the IIS metabase behind System.DirectoryServices (Mono's DirectoryServices speaks
// LDAP only, and these machines have no IIS): a plain in-memory metabase, one a process, holding
// what IxtaZo's IISManager and WebSite put there through DirectoryEntry. Each server starts with
// the keys W3SVC and W3SVC/AppPools. Invoke takes the metabase verbs the code sends: Create (a
// child of the given class and name), Put, SetInfo, AppCreate3 (sets AppIsolated and AppPoolId),
// Start and Stop (ServerState, or AppPoolState for a pool: 2 started, 4 stopped). A path that
// is not in the metabase, or any other verb, throws on use as ADSI does. Compiled as source into
// IxtaZo, off Windows only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        /// <summary>One key of the metabase.</summary>
        internal sealed class Key
        {
            internal string Name;
            internal string SchemaClassName;
            internal readonly Dictionary<string, List<object>> Properties = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
            internal readonly List<Key> Children = new List<Key>();

            internal Key Child(string name)
            {
                return Children.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        private static readonly Dictionary<string, Key> servers = new Dictionary<string, Key>(StringComparer.OrdinalIgnoreCase);

        private readonly string path;
        private Key key;

        public DirectoryEntry(string path)
        {
            this.path = path;
        }

        internal DirectoryEntry(string path, Key key) : this(path)
        {
            this.key = key;
        }

        public string Path { get { return path; } }

        internal Key Node
        {
            get
            {
                if (key == null)
                {
                    string[] parts = path.Substring(path.IndexOf("://", StringComparison.Ordinal) + 3).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    Key node;
                    lock (servers)
                    {
                        if (!servers.TryGetValue(parts[0], out node))
                        {
                            Key w3svc = new Key { Name = "W3SVC", SchemaClassName = "IIsWebService" };
                            w3svc.Children.Add(new Key { Name = "AppPools", SchemaClassName = "IIsApplicationPools" });
                            node = servers[parts[0]] = new Key { Name = parts[0], SchemaClassName = "IIsComputer" };
                            node.Children.Add(w3svc);
                        }
                    }
                    foreach (string part in parts.Skip(1))
                    {
                        node = node.Child(part);
                        if (node == null)
                            throw new COMException("The system cannot find the path specified: " + path, unchecked((int)0x80070003));
                    }
                    key = node;
                }
                return key;
            }
        }

        public string Name { get { return Node.Name; } }

        public string SchemaClassName { get { return Node.SchemaClassName; } }

        public DirectoryEntries Children { get { return new DirectoryEntries(this); } }

        public PropertyCollection Properties { get { return new PropertyCollection(Node); } }

        public object Invoke(string methodName, params object[] args)
        {
            Key node = Node;
            switch (methodName)
            {
                case "Create":
                    return Children.Add(args[1].ToString(), args[0].ToString());
                case "Put":
                    Properties[args[0].ToString()].Value = args[1];
                    return null;
                case "SetInfo":
                    return null;
                case "AppCreate3":
                    Properties["AppIsolated"].Value = args[0];
                    Properties["AppPoolId"].Value = args[1];
                    return null;
                case "Start":
                case "Stop":
                    Properties[node.SchemaClassName == "IIsApplicationPool" ? "AppPoolState" : "ServerState"].Value = methodName == "Start" ? 2 : 4;
                    return null;
                default:
                    throw new NotSupportedException("Unknown method " + methodName + ".");
            }
        }

        /// <summary>The metabase is written at once, so there is nothing left to commit.</summary>
        public void CommitChanges()
        {
            Key node = Node;
        }

        /// <summary>
        /// Does nothing here, whereas the real DirectoryEntry releases its underlying ADSI object
        /// on Dispose; in this stub an entry holds only a path and an in-memory key.
        /// </summary>
        public void Dispose() { }
    }

    public class DirectoryEntries : IEnumerable
    {
        private readonly DirectoryEntry parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The new key is part of the metabase as soon as Add returns, whereas with
        /// System.DirectoryServices a new entry is saved only when CommitChanges is called on it.
        /// </summary>
        public DirectoryEntry Add(string name, string schemaClassName)
        {
            DirectoryEntry.Key node = parent.Node;
            if (node.Child(name) != null)
                throw new COMException("Cannot create a file when that file already exists.", unchecked((int)0x800700B7));
            DirectoryEntry.Key child = new DirectoryEntry.Key { Name = name, SchemaClassName = schemaClassName };
            node.Children.Add(child);
            return new DirectoryEntry(parent.Path + "/" + name, child);
        }

        public DirectoryEntry Find(string name, string schemaClassName)
        {
            DirectoryEntry.Key child = parent.Node.Child(name);
            if (child == null || (schemaClassName != null && !string.Equals(child.SchemaClassName, schemaClassName, StringComparison.OrdinalIgnoreCase)))
                throw new COMException("The system cannot find the path specified.", unchecked((int)0x80070003));
            return new DirectoryEntry(parent.Path + "/" + child.Name, child);
        }

        public void Remove(DirectoryEntry entry)
        {
            parent.Node.Children.Remove(entry.Node);
        }

        public IEnumerator GetEnumerator()
        {
            return parent.Node.Children.ToList().Select(c => new DirectoryEntry(parent.Path + "/" + c.Name, c)).GetEnumerator();
        }
    }

    public class PropertyCollection
    {
        private readonly DirectoryEntry.Key node;

        internal PropertyCollection(DirectoryEntry.Key node)
        {
            this.node = node;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                List<object> values;
                if (!node.Properties.TryGetValue(propertyName, out values))
                    values = node.Properties[propertyName] = new List<object>();
                return new PropertyValueCollection(values);
            }
        }
    }

    /// <summary>
    /// Setting the item just past the last adds a value; Value is the one value, an array of
    /// several, or null.
    /// </summary>
    public class PropertyValueCollection : IEnumerable
    {
        private readonly List<object> values;

        internal PropertyValueCollection(List<object> values)
        {
            this.values = values;
        }

        public int Count { get { return values.Count; } }

        public object this[int index]
        {
            get { return values[index]; }
            set
            {
                if (index == values.Count)
                    values.Add(value);
                else
                    values[index] = value;
            }
        }

        public object Value
        {
            get { return values.Count == 0 ? null : values.Count == 1 ? values[0] : values.ToArray(); }
            set
            {
                values.Clear();
                if (value is object[])
                    values.AddRange((object[])value);
                else if (value != null)
                    values.Add(value);
            }
        }

        public bool Contains(object value)
        {
            return values.Contains(value);
        }

        public IEnumerator GetEnumerator()
        {
            return values.GetEnumerator();
        }
    }
}
