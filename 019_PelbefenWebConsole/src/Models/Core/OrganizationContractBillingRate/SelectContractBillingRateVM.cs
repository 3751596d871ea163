using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate {
    /// <summary>
    /// Select organization contract billing rate view model.
    /// </summary>
    /// <seealso cref="ModalContentVM" />
    public class SelectContractBillingRateVM : ModalContentVM {

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectContractBillingRateVM"/> class.
        /// </summary>
        public SelectContractBillingRateVM() : base("OrganizationContractsBillingRate/SelectContractBillingRateView") { }

        [Display(Name = "Organizations")]
        public List<Guid>? OrganizationIds { get; set; }

        /// <summary>
        /// Validation requires a rate even though the property type is nullable, so a form posted
        /// without a selection fails model validation.
        /// </summary>
        [Display(Name = "Organization contract billing rate")]
        [Required(ErrorMessage = "Contract billing rate is required!")]
        public Guid? OrganizationContractBillingRateId { get; set; }

        /// <summary>
        /// The name of the grid the client reloads after the selection is saved.
        /// </summary>
        public string? GridNameToRefresh { get; set; }
        
    }
}
