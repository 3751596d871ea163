/*
 * Updates a user group with the same fields as the create command, alongside whatever
 * UpdateCommand carries.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.UserGroup.Commands
{
	public class UpdateUserGroupCommand : UpdateCommand
	{
		#region Properties

		/// <summary>
		/// No validation attributes are present here, so every string may arrive null or empty.
		/// </summary>
		public UserGroupType GroupType { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string EmailAddress { get; set; }
		public Guid? DomainControllerId { get; set; }
		public string DirectoryServiceObjectId { get; set; }
		public Guid? DefaultRoleId { get; set; }
		/// <summary>
		/// The explicit null initialisers equal the type default.
		/// </summary>
		public Guid? ManagedByPersonId { get; set; } = null;
		/// <summary>
		/// Nothing here stops both manager ids from being set together.
		/// </summary>
		public Guid? ManagedByUserGroupId { get; set; } = null;
		public string DisplayValue { get; set; }
		public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
		/// <summary>
		/// Binds as false when the request omits it.
		/// </summary>
		public bool Disabled { get; set; } = false;

		#endregion Properties
	}
}
