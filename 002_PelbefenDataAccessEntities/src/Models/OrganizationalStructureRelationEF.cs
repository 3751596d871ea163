/*
 * Ties an organizational structure to a user group, optionally qualified by a relation context.
 * All three keys and the creation time are nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class OrganizationalStructureRelationEF : HorizonEntityBase
    {
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? UserGroupId { get; set; }
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// Key for OrganizationalStructureRelationContext; null leaves the relation without a
        /// context.
        /// </summary>
        public Guid? OrganizationalStructureRelationContextId { get; set; }

        public OrganizationalStructureEF OrganizationalStructure { get; set; }
        public UserGroupEF UserGroup { get; set; }
        public OrganizationalStructureRelationContextEF OrganizationalStructureRelationContext { get; set; }
    }
}
