/*
 * Creates a user group from its type, names, email, directory link, default role, managers and
 * billing multiplier id; none of these fields carries a validation attribute.
 */
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserGroup.Commands
{
	public class CreateUserGroupCommand : CreateCommand
	{
		#region Properties

		public UserGroupType GroupType { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string EmailAddress { get; set; }
		/// <summary>
		/// Each nullable id stays null when the caller omits it.
		/// </summary>
		public Guid? DomainControllerId { get; set; }
		public string DirectoryServiceObjectId { get; set; }
		public Guid? DefaultRoleId { get; set; }
		/// <summary>
		/// The explicit null initialisers here equal the type default, so removing them would
		/// change nothing.
		/// </summary>
		public Guid? ManagedByPersonId { get; set; } = null;
		/// <summary>
		/// Nothing here stops both ManagedByPersonId and ManagedByUserGroupId from being set at
		/// once.
		/// </summary>
		public Guid? ManagedByUserGroupId { get; set; } = null;
		public string DisplayValue { get; set; }
		public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
		/// <summary>
		/// False is already the default, so the group is created with Disabled false unless the
		/// caller sends true.
		/// </summary>
		public bool Disabled { get; set; } = false;

		#endregion Properties
	}
}
