/*
 * Organization attribute value view model that adds nothing to its base; the DTO constructor hands
 * the value straight to the base.
 */
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Core.Organization {
	public class OrganizationAttributeValueVM : AttributeValueVM {
		public OrganizationAttributeValueVM() { }
		public OrganizationAttributeValueVM(AttributeValueDto v) : base(v) { }
	}
}
