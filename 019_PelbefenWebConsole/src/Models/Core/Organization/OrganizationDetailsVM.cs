/*
 * Bundles everything an organization details page shows: the organization itself, its directory
 * synchronization sources, and separate grid models for people, contract billing rates,
 * organizational structures, location structures and issues. It only holds references, so whoever
 * builds it must fill each property.
 */
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;
using Pelbefen.Web.Console.Models.Settings;

namespace Pelbefen.Web.Console.Models.Core.Organization {
	public class OrganizationDetailsVM {
		public OrganizationVM Organization { get; set; }
		public List<DirectoryServiceSynchronizationConfigurationVM> DataSources { get; set; }
		public OrganizationPersonGridVM PersonGrid { get; set; }
		public OrganizationContractBillingRateGridVM OrganizationContractBillingRateGrid { get; set; }
		public OrganizationalStructureGridVM OrganizationalStructureGrid { get; set; }
		public LocationStructureGridVM LocationStructureGrid { get; set; }
		public OrganizationIssueGridVM IssueGrid { get; set; }
	}
}
