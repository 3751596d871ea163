/*
 * Modal view model for the OrganizationContractsBillingRate view that holds either one
 * organization id or a list of ids, the id and content of a contract billing rate, and the name of
 * a grid passed along with the modal.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate {
	/// <summary>
	/// A view model to support create and edit of the organization contract billing rate.
	/// </summary>
	public class OrganizationContractBillingRateVM : ModalContentVM {
		public OrganizationContractBillingRateVM() : base("OrganizationContractsBillingRate/OrganizationContractsBillingRateView") { }

		[Display(Name = "Organization")]
		public Guid? OrganizationId { get; set; }

		[Display(Name = "Organizations")]
		public List<Guid>? OrganizationIds { get; set; }

		public string? GridNameToRefresh { get; set; }

		public Guid? OrganizationContractBillingRateId { get; set; }

		public ContractBillingRateVM? ContractBillingRate { get; set; }
	}
}
