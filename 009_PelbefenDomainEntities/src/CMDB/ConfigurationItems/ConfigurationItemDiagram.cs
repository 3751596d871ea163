using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.DataAccess.Entities.Models;
using System;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems
{
    /// <summary>
    /// A stored diagram, optionally tied to one configuration item and optionally owned by a
    /// person.
    /// </summary>
    public class ConfigurationItemDiagram : BaseModel
    {
        public string Name { get; set; }
        public Guid? ConfigurationItemId { get; set; }
        /// <summary>
        /// Diagram content kept as a single string.
        /// </summary>
        public string DiagramData { get; set; }
        public Guid? OwnerId { get; set; }
        public AccessTypeEF AccessType { get; set; }
        /// <summary>
        /// When this flag is set, the diagram is the default diagram.
        /// </summary>
        public bool IsDefault { get; set; }
        public bool IsTemplate { get; set; }
        /// <summary>
        /// When set, diagram is a system diagram.
        /// </summary>
        public bool IsSystem { get; set; }
        public Person? Owner { get; set; }
        public ConfigurationItem? ConfigurationItem { get; set; }
    }
}
