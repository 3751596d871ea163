/*
 * Collects the billing kind, billing period, year, quarter and month for a settlement statement in
 * a modal, and holds a billing report grid whose constructor takes those same five values.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate {

    /// <summary>
    /// Specify parameters for settlement statement view model.
    /// </summary>
    /// <seealso cref="ModalContentVM" />
    public class SpecifyParametersForSettlementStatementVM : ModalContentVM {

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecifyParametersForSettlementStatementVM"/> class.
        /// </summary>
        public SpecifyParametersForSettlementStatementVM() : base("OrganizationContractsBillingRate/SpecifyParametersForSettlementStatementView") { }

        [Display(Name = "Billing kind")]
        public int BillingKind { get; set; }

        [Display(Name = "Billing period")]
        public int BillingPeriod { get; set; }

        /// <summary>
        /// Range accepts any year from 1950 up to int.MaxValue, so the default value 0 fails
        /// validation.
        /// </summary>
        [Display(Name = "Year")]
        [Range(1950, int.MaxValue, ErrorMessage = "The year must be greater than 1950.")]
        public int Year { get; set; }

        /// <summary>
        /// Quarter and Month have no validation attributes, so model validation accepts any int for
        /// them.
        /// </summary>
        [Display(Name = "Quarter")]
        public int Quarter { get; set; }

        [Display(Name = "Month")]
        public int Month { get; set; }
        /// <summary>
        /// Declared non-null through null! with no initializer, so it stays null until assigned.
        /// </summary>
        public OrganizationsBillingReportGridVM OrganizationsBillingReportGrid { get; set; } = null!;
    }
}
