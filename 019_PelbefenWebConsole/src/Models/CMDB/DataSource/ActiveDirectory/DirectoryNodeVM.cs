/*
 * Tree nodes for browsing a directory. The lowercase id and hasChildren are read-only mirrors of
 * DistinguishedName and CanHaveChilds. Name falls back to the distinguished name when no object
 * value is attached.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.ActiveDirectory
{
    public class DirectoryNodeVM
    {
        public string id => DistinguishedName;
        public string ParentId { get; set; }
        public DirectoryObjectVM Value { get; set; }
        public string DistinguishedName { get; set; }
        /// <summary>
        /// For example, Value null and DistinguishedName "CN=A" give "CN=A"; a Value whose Name is
        /// null falls back the same way.
        /// </summary>
        public string Name => Value?.Name ?? DistinguishedName;
        public bool hasChildren => CanHaveChilds;
        public bool CanHaveChilds { get; set; }
        public IEnumerable<DirectoryNodeVM> Childs { get; set; }
    }

    public class DirectoryObjectVM
    {
        public string Ancestor { get; set; }
        public string DistniguishedName { get; set; }
        public string Name { get; set; }
        public Dictionary<string, string> Properties { get; set; }
    }
}
