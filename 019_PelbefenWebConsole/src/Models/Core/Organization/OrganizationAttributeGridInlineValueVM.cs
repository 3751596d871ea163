/*
 * Holds one inline-edited organization attribute value as optional text.
 */
namespace Pelbefen.Web.Console.Models.Core.Organization {
	public class OrganizationAttributeGridInlineValueVM {
		public string? Value { get; set; }
	}
}
