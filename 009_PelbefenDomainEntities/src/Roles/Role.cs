/*
 * Describes a role: a name, an optional description, three flags, an optional SystemCode Guid and
 * the list of RolePermission rows that tie it to permissions. Nothing in this class fills that
 * list.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.Roles
{
    public class Role : BaseModel, INamed
    {
        public string Name { get; set; }
        public string? Description { get; set; }

        public bool IsAgentServiceDesk { get; set; }

        public bool IsAgentManagement { get; set; }

        public bool BusinessApprover { get; set; }

        public Guid? SystemCode { get; set; }

        public List<RolePermission> RolePermissions { get; set; }

        public Role() { }
        /// <summary>
        /// Assigns a new Guid and sets DralaDexId; RolePermissions stays null.
        /// </summary>
        public Role(string Name, string Description, Guid dralaDexId)
        {
            // The parameters share the property names, so this. is what reaches the properties.
            this.Name = Name;
            this.Description = Description;
            this.Id = Guid.NewGuid();
            this.DralaDexId = dralaDexId;

        }
    }
}
