/*
 * Links a person to an organization, a structure and a location, with an optional manager person
 * or manager group and free-text job details. Every key is nullable, so any of these links may be
 * absent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class OrganizationPersonEF : HorizonEntityBase
    {
        public Guid? OrganizationId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? LocationStructureId { get; set; }
        public Guid? PersonId { get; set; }
        public Guid? ManagerId { get; set; }
        public string JobTitle { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string Company { get; set; }
        public string CostCenter { get; set; }
        public Guid? ManagerGroupId { get; set; }
        public string Country { get; set; }
		
        public OrganizationEF Organization { get; set; }
        public OrganizationalStructureEF OrganizationalStructure { get; set; }
        public LocationStructureEF LocationStructure { get; set; }
        public PersonEF Person { get; set; }
        /// <summary>
        /// A second PersonEF reference. PersonEF.OrganizationPerson is tied to Person by
        /// InverseProperty, so Manager has no matching collection on PersonEF.
        /// </summary>
        public PersonEF Manager { get; set; }
        public UserGroupEF ManagerGroup { get; set; }
	}
}
