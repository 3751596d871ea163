/*
 * Defines a maximized, auto-filled report grid of per-organization billing results whose columns
 * depend on the billing kind. The constructor stores the kind and points the grid's Ajax data
 * source at the AllForDataReport action of the OrganizationContractsBillingRate controller,
 * sending all five filter values with each request. GetColumns later reads the stored kind to
 * choose which column set to emit, so the kind must be fixed at construction.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate;

/// <summary>
/// Organizations billling report grid view model.
/// </summary>
/// <seealso cref="Pelbefen.Web.Console.Models.Common.GridReportVM&lt;Pelbefen.Web.Console.Models.Core.OrganizationContractBillingRate.OrganizationBillingResultGridInlineVM&gt;" />
public class OrganizationsBillingReportGridVM : GridReportVM<OrganizationBillingResultGridInlineVM> {
	/// <summary>
	/// Set once in the constructor and read only by GetColumns, which runs after construction and
	/// needs the kind to pick its columns.
	/// </summary>
	private int _billingKind { get; set; }
	public OrganizationsBillingReportGridVM(int billingKind, int billingPeriod, int year, int quarter, int month) : base("OrganizationContractsBillingRate") {
		_billingKind = billingKind;
		Maximize = true;
		AutoFill = true;
		// Billing kind, period, year, quarter and month travel together as named values, so each
		// data request is filtered by the same selection that shaped the columns.
		DataSource = new AjaxGridDataSource("AllForDataReport", "OrganizationContractsBillingRate", new { billingKind = billingKind, billingPeriod = billingPeriod, year = year, quarter = quarter, month = month }, "");
	}

	public override IEnumerable<GridColumn> GetColumns() {
		yield return new GridDataColumn("OrganizationName");
		// The stored int is compared with each enum value cast to int; a kind matching none of the
		// three branches yields only the name column and the final CRUD column.
		if (_billingKind == (int)Pelbefen.Shared.Organization.OrganizationContractBillingKind.Hourly) { // hourly billing
			yield return new GridDataColumn("HourlyAmount");
			// Time values arrive as minutes and are rendered through the TimeTemplateFromMinutes
			// template, as are the other minute-based columns below.
			yield return new GridDataColumn("TotalHoursInMinutes").Template("TimeTemplateFromMinutes");
			yield return new GridDataColumn("TotalAmount");
		} else if (_billingKind == (int)Pelbefen.Shared.Organization.OrganizationContractBillingKind.Subscription) {//subscription billing
			yield return new GridDataColumn("SubscriptionAmount");
			yield return new GridDataColumn("SubscriptionHoursLimitInMinutes").Template("TimeTemplateFromMinutes");
			yield return new GridDataColumn("TotalHoursInMinutes").Template("TimeTemplateFromMinutes");
			yield return new GridDataColumn("SubscriptionHoursRemainingInLimitInMinutes").Template("TimeTemplateFromMinutes");
			yield return new GridDataColumn("SubscriptionHoursAmountOvertimeInMinutes").Template("TimeTemplateFromMinutes");
			yield return new GridDataColumn("HourlyAmountOvertime");
			yield return new GridDataColumn("TotalAmount");
		} else if (_billingKind == (int)Pelbefen.Shared.Organization.OrganizationContractBillingKind.UnitBased) {//unit based billing
			yield return new GridDataColumn("UnitBasedUnitDurationInMinutes");
			yield return new GridDataColumn("UnitBasedFlatFeeAmount");
			yield return new GridDataColumn("UnitBasedUnitsLimit");
			yield return new GridDataColumn("UnitBasedTotalUnits");
			yield return new GridDataColumn("UnitBasedUnitsRemainingInLimit");
			yield return new GridDataColumn("UnitBasedExtraUnits");
			yield return new GridDataColumn("UnitBasedExtraUnitRate");
			yield return new GridDataColumn("UnitBasedExtraUnitTotalAmount");
			yield return new GridDataColumn("UnitBasedTotalAmount");
		}
		// Appended for every billing kind, after whichever column set was chosen.
		yield return new GridCrudColumn(GridCrudAction.None);
	}
}
