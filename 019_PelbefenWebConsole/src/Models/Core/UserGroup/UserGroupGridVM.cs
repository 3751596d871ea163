/*
 * Builds the user group report grid. The constructor turns localized group types, domain group
 * types, roles and billing multipliers into SelectLists, which the foreign columns in GetColumns
 * use to show names for ids. Constructor flags switch filtering and the CRUD column off, and an
 * optional group type is written into the Ajax data source's route data. After the base class
 * picks a view, SelectViewDefinition asks the server to include members or managers only when
 * those columns are visible. The class also serves as an IPelbefenCommand, and its Content text is
 * blanked when person assignment is disabled.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserGroup;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class UserGroupGridVM : GridReportVM<UserGroupVM>, IPelbefenCommand
{
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "UserGroups");
    /// <summary>
    /// The grid key defaults to UserGroupsGrid when key is null. The roles and multiplier lists
    /// must be non-null, because Select is called on them directly.
    /// </summary>
    public UserGroupGridVM(IStringLocalizer Localizer,
        List<RoleDto> roles,
        List<OrganizationContractBillingRateUnitMultiplierDto> organizationContractBillingRateUnitMultipliers,
        bool disableFiltering = false,
        bool disableAssignPersons = false,
        bool readOnly = false,
        UserGroupType? groupType = default,
        string key = null
        ) : base(key ?? "UserGroupsGrid")
    {
        this.disableFiltering = disableFiltering;
        this.readOnly = readOnly;

        // With assignment disabled, the command's Content is an empty string; otherwise it reads
        // Assign Persons.
        if (disableAssignPersons)
        {
            Content = "";
        }
        else
        {
            Content = "Assign Persons";
        }
        AutoFill = true;
        

        

    // Only the Person and System group types are offered in the GroupType column's list.
    var availableGroupTypes = new List<UserGroupTypeVM> { new(UserGroupType.Person,Localizer), new(UserGroupType.System, Localizer) };
        var availableDomainGroupType = new List<DomainGroupTypeVM> { new(DomainGroupType.SecurityGroup,Localizer), new(DomainGroupType.DistributionGroup, Localizer) };
        // Each option's value is the enum cast to int and its text is the localized name, read
        // through the Value and Text properties of the anonymous objects.
        AvailableGroupTypes = new SelectList(availableGroupTypes.Select(x => new { Value = (int)x.Id, Text = x.DisplayName }), "Value", "Text");
        AvailableDomainGroupTypes = new SelectList(availableDomainGroupType.Select(x => new { Value = (int)x.Id, Text = x.DisplayName }), "Value", "Text");
        // Roles are keyed by Id and shown by Name; multipliers are keyed by Id and shown by Code.
        AvalaibleRoles = new SelectList(roles.Select(x => new { Value = x.Id, Text = x.Name }), "Value", "Text");
        AvalaibleOrganizationContractBillingRateUnitMultipliers = new SelectList(organizationContractBillingRateUnitMultipliers.Select(x => new { Value = x.Id, Text = x.Code }), "Value", "Text");
        // This runs only when a group type is given. The cast assumes DataSource is still the
        // AjaxGridDataSource from the initializer, and the indexer overwrites any existing type
        // entry.
        if (groupType is not null)
        { 
            var ds = (AjaxGridDataSource)DataSource;
            var dic = ds.RouteData;
            ((IDictionary<string, object>)dic)["type"] = (int)groupType;
        }
    }
    public SelectList AvailableGroupTypes { get; set; }
    public SelectList AvailableDomainGroupTypes { get; set; }
    public SelectList AvalaibleRoles { get; set; }
    public SelectList AvalaibleOrganizationContractBillingRateUnitMultipliers { get; set; }
    /// <summary>
    /// Columns are yielded lazily and read the flags and SelectLists each time they are enumerated.
    /// Hide marks a column hidden by default, and each column's filtering follows disableFiltering.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridForeignColumn("GroupType", AvailableGroupTypes).MinWidth(300).Template("userGroupTypeTemplate").Filterable(!disableFiltering);
        yield return new GridDetailsColumn("Name", "UserGroups").Filterable(!disableFiltering);
        yield return new GridDataColumn("DisplayName").Filterable(!disableFiltering).Hide();
        yield return new GridDataColumn("Description").Filterable(!disableFiltering);
        yield return new GridDataColumn("EmailAddress").Filterable(!disableFiltering).Hide();
        yield return new GridForeignColumn("DefaultRoleId", AvalaibleRoles).Filterable(!disableFiltering).Hide().Template("userGroupDefaultRole");
        yield return new GridDataColumn("MembersFormatted").Filterable(!disableFiltering).Template("userGroupMembersTemplate").Sortable(false).Hide();
        yield return new GridDataColumn("ManagersFormatted").Filterable(!disableFiltering).Hide();
        yield return new GridDataColumn("OrganizationalStructureName").Filterable(!disableFiltering).Hide();
        yield return new GridDataColumn("OrganizationalStructureFullPathName").Filterable(!disableFiltering).Hide();
        yield return new GridForeignColumn("OrganizationContractBillingRateUnitMultiplierId", AvalaibleOrganizationContractBillingRateUnitMultipliers).Filterable(!disableFiltering).Hide();
        yield return new GridDataColumn("DomainController.Name").Titled("Domain Controller").Filterable(!disableFiltering).Template("nullableRefTemplate").Hide();
        yield return new GridForeignColumn("DomainGroupType", AvailableDomainGroupTypes).MinWidth(300).Filterable(!disableFiltering).Template("domainGroupTypeTemplate").Hide();
        yield return new GridDataColumn("Disabled").Titled("Active").Filterable(!disableFiltering).Template("DisabledIconTemplate").Hide();
        

        // Read-only grids omit the CRUD column entirely.
        if (!readOnly)
        {
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
    /// <summary>
    /// The base call runs first, and the hidden checks below read column state after it. TryAdd
    /// keeps an existing includeMembers or includeManagers entry, so repeated calls do not fail on
    /// a duplicate key.
    /// </summary>
    public override void SelectViewDefinition(Guid? id)
    {
        base.SelectViewDefinition(id);

        if (!IsColumnHidden("MembersFormatted"))
        {
            (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeMembers", true);
        }

        if (!IsColumnHidden("ManagersFormatted"))
        {
            (DataSource as AjaxGridDataSource).RouteData.TryAdd("includeManagers", true);
        }
    }

    /// <summary>
    /// Set once by the constructor and read on each enumeration of GetColumns.
    /// </summary>
    private bool disableFiltering;
    private bool readOnly;
    /// <summary>
    /// IPelbefenCommand members. Name, theme color, Event and Icon are fixed here; only Content
    /// varies with the constructor flag.
    /// </summary>
    public string Name => "AssignPerson";
    public int KendoThemeColor => 1;


    public string Content { get; set; }
    public string Event => "assignPerson";
    public string Icon => "fa-user-plus";
}
