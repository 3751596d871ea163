/*
 * Builds a tree of directory nodes from a flat list of objects by matching each object's parent
 * DN, as given by Ancestor, to a node's DN. A root node is made from a DN alone. Child nodes wrap
 * an LdapObject and keep a reference back to their parent.
 */
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{

    public class LdapNode : IDirectoryNode
    {
        public IDirectoryNode Parent { get; set; }

        public string DistinguishedName { get; private set; }
        public IDomainObject Value { get; private set; }
        public bool CanHaveChilds { get; private set; }

        public string ParentId => Parent == null ? string.Empty : Parent.DistinguishedName;
        public IEnumerable<IDirectoryNode> Childs { get; private set; } = new List<LdapNode>();


        /// <summary>
        /// Root form: it has no Value, and CanHaveChilds stays false.
        /// </summary>
        public LdapNode(string distinguishedName)
        {
            this.DistinguishedName = distinguishedName;
        }
        public LdapNode(LdapObject value) : this(value.DistinguishedName)
        {
            this.Value = value;
            this.CanHaveChilds = !(Value is LdapUser) && !(Value is LdapWorkstation);
        }

        public LdapNode BuildTree(IEnumerable<LdapObject> avalaibleObjects)
        {
            // Parent DNs are compared upper-cased, so ou=sales,dc=corp matches OU=Sales,DC=corp.
            // Each level rescans the whole list, so the cost grows with list size times node
            // count.
            this.Childs = avalaibleObjects.Where(c => c.Ancestor?.ToUpper() == this.DistinguishedName?.ToUpper())
                .ToList().ConvertAll(o => new LdapNode(o) { Parent = this });
            // The recursion ends because each child's DN is longer than its parent's and the list
            // is finite.
            foreach (LdapNode item in Childs)
            {
                item.BuildTree(avalaibleObjects);
            }
            return this;
        }
    }
}
