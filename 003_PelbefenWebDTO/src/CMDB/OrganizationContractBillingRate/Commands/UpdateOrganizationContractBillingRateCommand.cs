/*
 * Carries the edited values of a billing rate, with the same validation on Name as the create
 * command but without organization ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands
{
    public class UpdateOrganizationContractBillingRateCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        public int BillingKind { get; set; }

        public int BillingPeriod { get; set; }

        public decimal SubscriptionAmount { get; set; }

        public decimal HourlyAmount { get; set; }

        public decimal HourlyAmountOvertime { get; set; }

        public int HoursLimit { get; set; }

        public int SubscriptionHoursLimit { get; set; }

        /// <summary>
        /// Has no initializer here, so an update that omits it sends 0, not the 60 used on
        /// creation.
        /// </summary>
        public int UnitDurationInMinutes { get; set; }

        public TimeSpan? HourlyBillingRounding { get; set; }
    }
}
