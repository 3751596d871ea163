/*
 * Describes a new contract billing rate: the organizations it applies to, its name, kind and
 * period as integers, unit length in minutes, subscription and hourly amounts, hour limits and an
 * optional rounding interval.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands
{
    public class CreateOrganizationContractBillingRateCommand : CreateCommand
    {
        public Guid Id { get; set; }

        public List<Guid> OrganizationIds { get; set; }

        /// <summary>
        /// DataAnnotations puts the property name in place of {0} and the limit 255 in place of
        /// {1}, so an empty or over-long Name fails validation with these messages.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        public int BillingKind { get; set; }

        public int BillingPeriod { get; set; }

        /// <summary>
        /// Starts at 60 minutes when the caller omits it, whereas the update command's matching
        /// property has no initializer and starts at 0.
        /// </summary>
        public int UnitDurationInMinutes { get; set; } = 60;

        public decimal SubscriptionAmount { get; set; }

        public decimal HourlyAmount { get; set; }

        public decimal HourlyAmountOvertime { get; set; }

        public int HoursLimit { get; set; }

        public int SubscriptionHoursLimit { get; set; }

        public TimeSpan? HourlyBillingRounding { get; set; }
    }
}
