/*
 * Read model for a user group: scalar fields, nullable foreign ids, nested DTOs for the related
 * domain controller, structure, role and billing multiplier, plus a member map and a formatted
 * manager string.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserGroup
{
	public class UserGroupDto : BaseDto
	{
		public Guid Id { get; set; }
		public UserGroupType GroupType { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string EmailAddress { get; set; }
		public Guid? DomainControllerId { get; set; }
		public string DirectoryServiceObjectId { get; set; }
		/// <summary>
		/// Nullable, unlike GroupType, so it can be absent.
		/// </summary>
		public DomainGroupType? DomainGroupType { get; set; }
		public Guid? DefaultRoleId { get; set; }
		/// <summary>
		/// RemovedById and RemovedDate are separate nullables; nothing here keeps one set whenever
		/// the other is.
		/// </summary>
		public Guid? RemovedById { get; set; }
		public DateTime? RemovedDate { get; set; }
		public string DisplayValue { get; set; }
		public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
		public Guid? ManagedByPersonId { get; set; }
		public Guid? ManagedByUserGroupId { get; set; }
		public Guid? OrganizationalStructureId { get; set; }
		/// <summary>
		/// Each nested DTO mirrors one of the ids above, but they are independent properties, so an
		/// id can be set while its object is null.
		/// </summary>
		public DomainControllerDto DomainController { get; set; }
		public OrganizationalStructureDto OrganizationalStructure { get; set; }
		public RoleDto DefaultRole { get; set; }
		public OrganizationContractBillingRateUnitMultiplierDto OrganizationContractBillingRateUnitMultiplier { get; set; }
		/// <summary>
		/// Keyed by Guid, so each id appears at most once.
		/// </summary>
		public Dictionary<Guid, string> Members { get; set; }
		/// <summary>
		/// A single preformatted string rather than a list of manager ids.
		/// </summary>
		public string ManagersFormatted { get; set; }
		public bool Disabled { get; set; }
	}
}
