/*
 * Slim list row for a user group: its id, names, description and billing multiplier id, with no
 * nested objects.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.UserGroup
{
	public class UserGroupListInLineDto : BaseDto
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string DisplayValue { get; set; }
		public string Description { get; set; }
		public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
	}
}
