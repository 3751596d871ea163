/*
 * Holds the editable fields of one contract billing rate for a modal form, with display labels and
 * a required Name. The rounding interval is kept as a nullable TimeSpan and is also exposed as an
 * hh:mm:ss string for binding. The unit duration starts at 60 minutes.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;

public class ContractBillingRateVM : ModalContentVM {
    public Guid Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public string Name { get; set; }

    [Display(Name = "Billing kind")]
    public int BillingKind { get; set; }

    [Display(Name = "Billing period")]
    public int BillingPeriod { get; set; }

    [Display(Name = "Subscription amount")]
    public decimal SubscriptionAmount { get; set; }

    [Display(Name = "Hourly amount")]
    public decimal HourlyAmount { get; set; }

    [Display(Name = "Hourly amount overtime")]
    public decimal HourlyAmountOvertime { get; set; }

    [Display(Name = "Hours limit")]
    public int HoursLimit { get; set; }

    [Display(Name = "Subscription hours limit")]
    public int SubscriptionHoursLimit { get; set; }


    [Display(Name = "Hourly billing rounding")]
    public TimeSpan? HourlyBillingRounding { get; set; }

    /// <summary>
    /// String form of HourlyBillingRounding. Reading gives null when no rounding is set, otherwise
    /// text such as 00:15:00. Writing parses the text with TimeSpan.Parse, which throws on null or
    /// on text it cannot read.
    /// </summary>
    [NotMapped]
    public string HourlyBillingRoundingStr {
        get {
            if (HourlyBillingRounding == null) {
                return null;
            }
            return HourlyBillingRounding.Value.ToString(@"hh\:mm\:ss");
        }

        set {
            HourlyBillingRounding = TimeSpan.Parse(value);
        }
    }

    [Display(Name = "Unit duration in minutes")]
    public int UnitDurationInMinutes { get; set; } = 60;
}
