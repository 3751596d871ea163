/*
 * Defines the view models for contract billing rates and billing results in the console grids.
 * OrganizationBillingResultGridInlineVM copies one billing result row from its DTO and can present
 * itself as a drop-down tree item keyed by organization.
 * OrganizationContractBillingRateGridInlineVM copies a billing rate row from its DTO and turns the
 * numeric billing kind and period into text for display. OrganizationContractBillingRateGridVM
 * binds those rows to a grid that loads them by Ajax for one organization and lists its columns in
 * display order.
 */
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;

/// <summary>
/// One row of computed billing results for an organization, holding the hour-based totals and the
/// unit-based totals side by side.
/// </summary>
public class OrganizationBillingResultGridInlineVM : ModalContentVM, ITreeNode, IDropDownTreeItemModel, IPelbefenCloneable {
    public Guid? Id { get; set; }

    public Guid? ParentId { get; set; }

    public Guid? OrganizationId { get; set; }

    [Display(Name = "Organization name")]
    public string? OrganizationName { get; set; }

    [Display(Name = "Total amount")]
    public decimal TotalAmount { get; set; }

    /// <summary>
    /// Despite its label, the value is a count of minutes, like the other InMinutes fields below.
    /// </summary>
    [Display(Name = "Total hours")]
    public int TotalHoursInMinutes { get; set; }

    [Display(Name = "Subscription rate per period")]
    public decimal SubscriptionAmount { get; set; }

    [Display(Name = "Hourly rate")]
    public decimal HourlyAmount { get; set; }

    [Display(Name = "Overtime hourly rate")]
    public decimal HourlyAmountOvertime { get; set; }

    [Display(Name = "Subscription hours limit")]
    public int SubscriptionHoursLimitInMinutes { get; set; }

    [Display(Name = "Subscription remaining hours in limit")]
    public int SubscriptionHoursRemainingInLimitInMinutes { get; set; }

    [Display(Name = "Subscription hours overtime")]
    public int SubscriptionHoursAmountOvertimeInMinutes { get; set; }


    [Display(Name = "Unit duration in minutes")]
    public int UnitBasedUnitDurationInMinutes { get; set; }

    [Display(Name = "Flat fee amount")]
    public decimal UnitBasedFlatFeeAmount { get; set; }

    [Display(Name = "Included units limit")]
    public decimal UnitBasedUnitsLimit { get; set; }

    [Display(Name = "Total used units")]
    public decimal UnitBasedTotalUnits { get; set; }

    [Display(Name = "Remaining units in limit")]
    public decimal UnitBasedUnitsRemainingInLimit { get; set; }

    [Display(Name = "Extra units")]
    public decimal UnitBasedExtraUnits { get; set; }

    [Display(Name = "Extra unit rate")]
    public decimal UnitBasedExtraUnitRate { get; set; }

    [Display(Name = "Extra units total amount")]
    public decimal UnitBasedExtraUnitTotalAmount { get; set; }

    [Display(Name = "Total amount")]
    public decimal UnitBasedTotalAmount { get; set; }

    public OrganizationBillingResultGridInlineVM() { }

    /// <summary>
    /// Copies every result figure from the DTO. Id and ParentId are not set here, so they stay null
    /// for rows built this way.
    /// </summary>
    public OrganizationBillingResultGridInlineVM(OrganizationBillingResultGridInlineDto dto) : this() {
        OrganizationId = dto.OrganizationId;
        OrganizationName = dto.OrganizationName;
        TotalAmount = dto.TotalAmount;
        TotalHoursInMinutes = dto.TotalHoursInMinutes;
        SubscriptionAmount = dto.SubscriptionAmount;
        HourlyAmount = dto.HourlyAmount;
        HourlyAmountOvertime = dto.HourlyAmountOvertime;
        SubscriptionHoursLimitInMinutes = dto.SubscriptionHoursLimitInMinutes;
        SubscriptionHoursRemainingInLimitInMinutes = dto.SubscriptionHoursRemainingInLimitInMinutes;
        SubscriptionHoursAmountOvertimeInMinutes = dto.SubscriptionHoursAmountOvertimeInMinutes;
        UnitBasedUnitDurationInMinutes = dto.UnitBasedUnitDurationInMinutes;
        UnitBasedFlatFeeAmount = dto.UnitBasedFlatFeeAmount;
        UnitBasedUnitsLimit = dto.UnitBasedUnitsLimit;
        UnitBasedTotalUnits = dto.UnitBasedTotalUnits;
        UnitBasedUnitsRemainingInLimit = dto.UnitBasedUnitsRemainingInLimit;
        UnitBasedExtraUnits = dto.UnitBasedExtraUnits;
        UnitBasedExtraUnitRate = dto.UnitBasedExtraUnitRate;
        UnitBasedExtraUnitTotalAmount = dto.UnitBasedExtraUnitTotalAmount;
        UnitBasedTotalAmount = dto.UnitBasedTotalAmount;
    }

    /// <summary>
    /// Builds the tree item from the organization. Id is the organization id as text, which is an
    /// empty string when OrganizationId is null, and Text is the organization name.
    /// </summary>
    public DropDownTreeItemModel GetTreeItemModel() {
        return new DropDownTreeItemModel { Id = OrganizationId.ToString(), Text = OrganizationName };
    }
}

/// <summary>
/// A flat, display-ready copy of one billing rate. Kind and period are kept as raw integers, with
/// text properties derived from them.
/// </summary>
public class OrganizationContractBillingRateGridInlineVM {
    public OrganizationContractBillingRateGridInlineVM() { }

    public OrganizationContractBillingRateGridInlineVM(OrganizationContractBillingRateGridInlineDto dto) {
        Id = dto.Id;
        Name = dto.Name;
        BillingKind = dto.BillingKind;
        BillingPeriod = dto.BillingPeriod;
        SubscriptionAmount = dto.SubscriptionAmount;
        HourlyAmount = dto.HourlyAmount;
        HourlyAmountOvertime = dto.HourlyAmountOvertime;
        HoursLimit = dto.HoursLimit;
        SubscriptionHoursLimit = dto.SubscriptionHoursLimit;
        // The DTO's rounding value is turned into text with ToString, and a null value stays null,
        // so the grid receives it as plain text.
        HourlyBillingRounding = dto.HourlyBillingRounding?.ToString();
        UnitDurationInMinutes = dto.UnitDurationInMinutes;
    }

    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    public int BillingKind { get; set; }

    /// <summary>
    /// Casting the stored integer to the enum does not check it, so any value outside the three
    /// listed kinds falls through to an empty string.
    /// </summary>
    [Display(Name = "Billing kind")]
    public string BillingKindText {
        get {
            switch ((Shared.Organization.OrganizationContractBillingKind)BillingKind) {
                case Shared.Organization.OrganizationContractBillingKind.Subscription:
                    return "Subscription";
                case Shared.Organization.OrganizationContractBillingKind.Hourly:
                    return "Hourly";
                case Shared.Organization.OrganizationContractBillingKind.UnitBased:
                    return "UnitBased";
                default:
                    return "";
            }
        }
    }

    public int BillingPeriod { get; set; }

    /// <summary>
    /// Works the same way as BillingKindText. Monthly, Quarterly and Annual get their names, and
    /// any other value yields an empty string.
    /// </summary>
    [Display(Name = "Billing period")]
    public string BillingPeriodText {
        get {
            switch ((Shared.Organization.OrganizationContractBillingPeriod)BillingPeriod) {
                case Shared.Organization.OrganizationContractBillingPeriod.Monthly:
                    return "Monthly";
                case Shared.Organization.OrganizationContractBillingPeriod.Quarterly:
                    return "Quarterly";
                case Shared.Organization.OrganizationContractBillingPeriod.Annual:
                    return "Annual";
                default:
                    return "";
            }
        }
    }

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
    public string HourlyBillingRounding { get; set; }

    [Display(Name = "Unit duration in minutes")]
    public int UnitDurationInMinutes { get; set; }
}

/// <summary>
/// Grid over the billing rates of one organization, registered under the grid name
/// OrganizationContractsBillingRate.
/// </summary>
public class OrganizationContractBillingRateGridVM : GridReportVM<OrganizationContractBillingRateGridInlineVM> {
    public OrganizationContractBillingRateGridVM(Guid? organizationId) : base("OrganizationContractsBillingRate") {
        Maximize = true;
        AutoFill = true;
        EnableScrollInTabStrip = true;
        // Rows are fetched by Ajax from the AllForGrid action of the
        // OrganizationContractsBillingRate controller. organizationId is passed as a request value
        // even when it is null.
        DataSource = new Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.AjaxGridDataSource("AllForGrid", "OrganizationContractsBillingRate", new { organizationId = organizationId }, "");
    }

    /// <summary>
    /// Columns appear in the order they are yielded, starting with an edit-and-delete action
    /// column. The kind and period columns bind to the text properties rather than the integers and
    /// render through the TranslateTemplate template.
    /// </summary>
    public override IEnumerable<Views.Shared.Components.HorizonGrid.GridColumn> GetColumns() {
        yield return new Views.Shared.Components.HorizonGrid.GridCrudColumn(Views.Shared.Components.HorizonGrid.GridCrudAction.Update | Views.Shared.Components.HorizonGrid.GridCrudAction.Delete);
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("Name");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("BillingKindText").Template("TranslateTemplate");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("BillingPeriodText").Template("TranslateTemplate");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("SubscriptionAmount");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("HourlyAmount");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("HourlyAmountOvertime");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("HoursLimit");
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("SubscriptionHoursLimit");
        // The rounding column holds a string, and filtering and sorting are switched off for it.
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("HourlyBillingRounding").Filterable(false).Sortable(false);
        yield return new Views.Shared.Components.HorizonGrid.GridDataColumn("UnitDurationInMinutes");
    }
}
