/*
 * Holds one work-log entry for the editor modal and converts its work time between a stored minute
 * count and the text the user types. Initialize formats WorkTime and WorkTimeToBilling as hh:mm
 * text before display. On post, Validate parses WorkTimeStr through GetTimeFromString, writes the
 * result into WorkTime and checks it, falling back to a start and end date pair when no time was
 * typed. WorkLogEntryWorkTimeMask decides whether a bare number means minutes or hours.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;

public class IssueWorkLogVM : ModalContentVM, IValidatableObject
{
    public IssueWorklogMode Mode { get; set; }
    public WorkLogEntryWorkTimeMask WorkLogEntryWorkTimeMask { get; set; }
    public Guid Id { get; set; }
    [Display(Name = "Assignee person")]
    [Required]
    public Guid? PersonId { get; set; }
    [Display(Name = "Assignee person")]
    public PersonVM Person { get; set; }
    [Display(Name = "Issue")]
    public Guid IssueId { get; set; }
    [Display(Name = "Issue")]
    public IssueVM Issue { get; set; }
    [Display(Name = "Created at")]
    public DateTime CreatedAt { get; set; }
    [Display(Name = "Work date")]
    public DateTime? WorkDate { get; set; }
    [Display(Name = "Work date")]
    public DateTime? WorkDate2 { get; set; }
    [Display(Name = "Work time")]
    public int WorkTime { get; set; }
    [Display(Name = "Work time to billing")]
    public int? WorkTimeToBilling { get; set; }
    [Display(Name = "Work time to billing multiplier")]
    public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
    public OrganizationContractBillingRateUnitMultiplierVM OrganizationContractBillingRateUnitMultiplier { get; set; }
    [Display(Name = "End work")]
    public DateTime? WorkStop { get; set; }
    [Display(Name = "Type")]
    public Guid? WorklogTypeId { get; set; }
    public IssueWorkLogTypeVM WorkLogType { get; set; }
    [Display(Name = "Work time")]
    public string WorkTimeStr { get; set; }
    [Display(Name = "Work time to billing")]
    public string WorkTimeToBillingStr { get; set; }
    public bool Remind { get; set; }
    public string? Cancel { get; set; }
    public bool DisableWorkDateUpdate { get; set; }
    [Display(Name = "Description")]
    public string Description { get; set; }
    public bool RequiredWorkLogType{ get; set; }
    public bool AbilityToEnterWorkTimeToBilling{ get; set; }
    public bool AbilityToChangeOrganizationContractBillingRateUnitMultiplier{ get; set; }
    public TimeSpan? HourlyBillingRounding { get; internal set; }

    public int? GetWorkTimeFromStr()
    {
        return GetTimeFromString(WorkTimeStr);
    }

    public int? GetWorkTimeToBillingFromStr()
    {
        return GetTimeFromString(WorkTimeToBillingStr);
    }

    /// <summary>
    /// Returns minutes, or null for blank or unparseable text. Commas become dots first, so "1,25"
    /// and "1.25" parse alike.
    /// </summary>
    private int? GetTimeFromString(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        value = value.Trim();
        value = value.Replace(',', '.');

        // With the minutes mask, a bare number counts as minutes: "90" gives 90, and "90.4" gives
        // 90 after rounding. Text that neither parser accepts, such as "1:30", falls through to
        // the hour-based rules below.
        if (this.WorkLogEntryWorkTimeMask == WorkLogEntryWorkTimeMask.Minutes)
        {        
            if (int.TryParse(value, out int minsOnly))
            {
                return minsOnly;
            }
            if (double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double decMin))
            {
                return (int)Math.Round(decMin);
            }
        }

        // Text in h:m form: "1:30" gives 90. Parts after the second are ignored, so "1:30:59" also
        // gives 90. If either of the first two parts is not an integer, the result is null.
        if (value.Contains(':'))
        {
            var parts = value.Split(':');
            if (parts.Length >= 2 && int.TryParse(parts[0], out int h) && int.TryParse(parts[1], out int m))
            {
                return h * 60 + m;
            }
            return null;
        }

        // Digits after the dot are a decimal fraction of an hour, not minutes: "1.5" gives 60 +
        // 0.5 × 60 = 90. The digits are reparsed as "0.<digits>" rather than taken from m, so
        // "1.05" gives 63 and not 90.
        if (value.Contains('.'))
        {
            var parts = value.Split('.');
            if (parts.Length >= 2 && int.TryParse(parts[0], out int h) && int.TryParse(parts[1], out int m))
            {
                double decMin = double.Parse($"0.{parts[1]}", System.Globalization.CultureInfo.InvariantCulture) * 60;

                return (int)Math.Round((h * 60) + decMin);
            }
            return null;
        }

        // With any mask other than minutes, a bare integer counts as hours: "2" gives 120.
        if (int.TryParse(value, out int mins))
        {
            return mins * 60;
        }
        return null;
    }

    /// <summary>
    /// Parsing here also overwrites WorkTime, setting it to 0 when the text is unreadable. The
    /// localizer is resolved from the validation context's services, and the call throws if none is
    /// registered.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        var workTimeFromStr = GetWorkTimeFromStr();
        this.WorkTime = workTimeFromStr ?? 0;
        var localizer = validationContext.GetRequiredService<IStringLocalizer<IssueWorkLogVM>>();
        // Without a usable time, the entry needs both dates, with WorkStop later than WorkDate,
        // and only the first missing or wrong item is reported. When both dates are missing, the
        // error goes on WorkTimeStr instead and validation stops.
        if (workTimeFromStr == null)
        {
            if (WorkDate == null && WorkStop == null)
            {
                yield return
                    new ValidationResult(localizer["Wrong format"], new List<string> { nameof(WorkTimeStr) });
                yield break;
            }
            
            if (this.WorkDate == null)
            {
                yield return
                new ValidationResult(localizer["No data"],
                    new List<string> { nameof(WorkDate) });
            }else if (this.WorkStop == null)
            {
                yield return
                    new ValidationResult(localizer["No data"],
                        new List<string> { nameof(WorkStop) });
            }else if (WorkDate != null && WorkStop != null && WorkDate >= WorkStop)
            {
                yield return
                    new ValidationResult(localizer["WorkStop must be grater than WorkDate"],
                        new List<string> { nameof(WorkStop) });
            }
        }
        else
        {
            // A parsed time of 0, such as "0:00", is rejected here.
            if (workTimeFromStr <= 0)
            {
                yield return new ValidationResult(localizer["Must be greater than 0"],
                    new List<string> { nameof(WorkTimeStr) });
            }
        }
    }
    /// <summary>
    /// Call this before showing the form. Output such as "02:15" parses back to 135 under either
    /// mask through the colon rule.
    /// </summary>
    public void Initialize()
    {
        WorkTimeStr = TimeToString(WorkTime);
        WorkTimeToBillingStr = TimeToString(WorkTimeToBilling ?? 0);
    }

    /// <summary>
    /// Integer division splits the minutes into hours and a remainder: 135 gives "02:15". Hours
    /// above 99 just use more digits, so 6000 gives "100:00".
    /// </summary>
    string TimeToString(int value)
    {
        var h = value / 60;
        var m = value % 60;

        return h.ToString("00") + ":" + m.ToString("00");
    }

    public IssueWorkLogVM():base("IssueWorkLogs/IssueWorkLogView")
    {
    }

}
