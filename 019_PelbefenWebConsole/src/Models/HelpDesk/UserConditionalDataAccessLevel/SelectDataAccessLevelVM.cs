/*
 * Builds the modal used to add access levels to one conditional data access group. The group
 * constructor records the group's Id and lists the business object categories. It then drops every
 * category for which GetAccessLevels returns nothing once types the group already holds are
 * removed. GetAccessLevels wraps GetAccessLevelsImpl, a fixed map from each category to the
 * DataAccessLevelType values it offers, each wrapped with the localizer. The form posts back the
 * chosen category and type along with the group Id.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;

public class SelectDataAccessLevelVM : ModalContentVM
{
    [Display(Name = "Business object")]
    public BusinessObjectType SelectedCategory { get; set; }

    /// <summary>
    /// The property is nullable so that [Required] can reject a missing choice. On a non-nullable
    /// enum the default value would always be present and the check would always pass.
    /// </summary>
    [Display(Name = "Parameters")]
    [Required]
    public DataAccessLevelType? SelectedAccessLevelType { get; set; }

    /// <summary>
    /// This carries the target group through the post, since only the Id is kept from the DTO.
    /// </summary>
    public Guid ConditionalDataAccessGroupId { get; set; }

    /// <summary>
    /// Starts empty and is not filled by either constructor shown here.
    /// </summary>
    public List<DataAccessLevelTypeVM> DataAccessLevelTypes { get; set; } = [];
    public List<DataAccessLevelCategoryVM> DataAccessLevelCategories { get; set; } = [];

    /// <summary>
    /// This form leaves both lists empty and the group Id as Guid.Empty; it passes the same base
    /// path as the other constructor.
    /// </summary>
    public SelectDataAccessLevelVM() : base("UserConditionalDataAccessLevels/SelectDataAccessLevel") { }

    /// <summary>
    /// The localizer may be null; it is passed unchanged to every category and type view model.
    /// </summary>
    public SelectDataAccessLevelVM(IStringLocalizer? localizer, UserConditionalDataAccessGroupDto conditionalDataAccessGroup) : base("UserConditionalDataAccessLevels/SelectDataAccessLevel")
    {
        ConditionalDataAccessGroupId = conditionalDataAccessGroup.Id;

        // The list order is the order the categories are offered. Every category listed here has
        // at least one branch in GetAccessLevelsImpl, so a category is dropped below only when the
        // group already holds all of its types.
        DataAccessLevelCategories = [new(BusinessObjectType.User, localizer),
                new(BusinessObjectType.UserInterface, localizer),
                new(BusinessObjectType.ComputerInterface, localizer),
                new(BusinessObjectType.AccessLevel,localizer),
                new(BusinessObjectType.BusinessUnit,localizer),
                new(BusinessObjectType.UserConditionalGroup,localizer),
                new(BusinessObjectType.ConfigurationItem,localizer),
                new(BusinessObjectType.TargetObject, localizer),
                new(BusinessObjectType.InventoryItem, localizer),
                new(BusinessObjectType.Role, localizer),
                new(BusinessObjectType.PhysicalDevice, localizer),
                new(BusinessObjectType.ComputerApplication, localizer),
                new(BusinessObjectType.WebsiteBookmark, localizer),
                new(BusinessObjectType.Report, localizer),
                new(BusinessObjectType.ReportMenu, localizer),
                new(BusinessObjectType.ReportMenuGroup, localizer),
                new(BusinessObjectType.PackageRelease, localizer),
                new(BusinessObjectType.TransactionLog, localizer),
                new(BusinessObjectType.DevicesDiscovery, localizer),
                new(BusinessObjectType.Company, localizer),
                new(BusinessObjectType.Customer, localizer) ,
                new(BusinessObjectType.SLADefinition, localizer), 
                new(BusinessObjectType.SLAReport, localizer),
                new(BusinessObjectType.Timeline, localizer),
                new(BusinessObjectType.EventTimeLine, localizer),
                new(BusinessObjectType.GroupTaggedEntity, localizer),
                new(BusinessObjectType.Dashboard, localizer),
                new(BusinessObjectType.AuditLog, localizer),
                new(BusinessObjectType.BusinessCalendar, localizer),
                new(BusinessObjectType.Supplier, localizer),
                new(BusinessObjectType.Roam, localizer),
                new(BusinessObjectType.SLACondition, localizer),
                new(BusinessObjectType.LicenseContract, localizer)
                ];


        if (conditionalDataAccessGroup is not null)
        {
            DataAccessLevelTypes.RemoveAll(x => conditionalDataAccessGroup.DataAccessLevels.Any(d => x.AccessLevelType == d.AccessLevelType));
            // The loop runs over a copy because removing items from DataAccessLevelCategories
            // while enumerating that same list would throw InvalidOperationException.
            var nonExistingCategories = DataAccessLevelCategories.ToList();
            foreach (var category in nonExistingCategories)
            {
                // Asks for the types still available in this category after the group's existing
                // types are filtered out. For example, Customer offers only ViewCustomer, so a
                // group that already holds ViewCustomer loses the Customer category.
                var any = GetAccessLevels(category.AccessLevelCategory, conditionalDataAccessGroup, localizer).Any();
                if (!any)
                {
                    DataAccessLevelCategories.Remove(category);
                }
            }
        }
    }

    /// <summary>
    /// Materializes the category's types and, when a group is given, removes each type whose
    /// AccessLevelType matches any of the group's DataAccessLevels entries. For example, Company
    /// yields ViewCompany and UpdateCompany, and a group holding UpdateCompany leaves only
    /// ViewCompany. Passing null returns the full list.
    /// </summary>
    public IEnumerable<DataAccessLevelTypeVM> GetAccessLevels(BusinessObjectType category, UserConditionalDataAccessGroupDto? conditionalDataAccessGroup, IStringLocalizer? localizer)
    {
        // The list is materialized so that RemoveAll can run on it; GetAccessLevelsImpl is a lazy
        // iterator and runs only here.
        var list = GetAccessLevelsImpl(category, localizer).ToList();
        if (conditionalDataAccessGroup is not null)
        {
            list.RemoveAll(x => conditionalDataAccessGroup.DataAccessLevels.Any(d => x.AccessLevelType == d.AccessLevelType));
        }

        return list;
    }

    /// <summary>
    /// An iterator that yields nothing until enumerated and yields types in the order written
    /// within the matched branch. A category with no branch yields an empty sequence rather than
    /// failing.
    /// </summary>
    private IEnumerable<DataAccessLevelTypeVM> GetAccessLevelsImpl(BusinessObjectType category, IStringLocalizer? localizer)
    {

        // This category spans types across several objects: access levels, user interface,
        // business unit, user conditional group, user, location and configuration model levels.
        if (category == BusinessObjectType.AccessLevel)
        {

            yield return new(DataAccessLevelType.ViewAccessLevel, localizer);
            yield return new(DataAccessLevelType.UpdateAccessLevel, localizer);
            yield return new(DataAccessLevelType.ViewUserInterfaceAccessLevel, localizer);
            yield return new(DataAccessLevelType.UpdateUserInterfaceAccessLevel, localizer);
            yield return new(DataAccessLevelType.ViewBusinessUnitAccessLevel, localizer);
            yield return new(DataAccessLevelType.UpdateBusinessUnitAccessLevel, localizer);
            yield return new(DataAccessLevelType.UpdateUserConditionalGroupAccessLevel, localizer);
            yield return new(DataAccessLevelType.ViewUserConditionalGroupAccessLevel, localizer);
            yield return new(DataAccessLevelType.ViewUserAccessLevel, localizer);
            yield return new(DataAccessLevelType.UpdateUserAccessLevel, localizer);
            yield return new(DataAccessLevelType.DeleteUserAccessLevel, localizer);
            yield return new(DataAccessLevelType.ViewLocation, localizer);
            yield return new(DataAccessLevelType.UpdateLocation, localizer);
            yield return new(DataAccessLevelType.ViewConfigurationModel, localizer);
            yield return new(DataAccessLevelType.UpdateConfigurationModel, localizer);
            yield return new(DataAccessLevelType.DeleteConfigurationModel, localizer);
        }
        else if (category == BusinessObjectType.Customer)
        {
            // Customer offers viewing only, so it has a single type.
            yield return new(DataAccessLevelType.ViewCustomer, localizer);
        }
        else if (category == BusinessObjectType.Company)
        {
            yield return new(DataAccessLevelType.ViewCompany, localizer);
            yield return new(DataAccessLevelType.UpdateCompany, localizer);
        }
        else if (category == BusinessObjectType.ComputerInterface)
        {
            yield return new(DataAccessLevelType.ViewComputerinterface, localizer);
            yield return new(DataAccessLevelType.UpdateComputerinterface, localizer);
            yield return new(DataAccessLevelType.DeleteComputerinterface, localizer);
        }
        else if (category == BusinessObjectType.UserInterface)
        {
            yield return new(DataAccessLevelType.ViewUserInterface, localizer);
            yield return new(DataAccessLevelType.UpdateUserInterface, localizer);
            yield return new(DataAccessLevelType.DeleteUserInterface, localizer);
        }
        else if (category == BusinessObjectType.User)
        {
            yield return new(DataAccessLevelType.ViewUser, localizer);
        }
        else if (category == BusinessObjectType.Role)
        {
            // Role offers assignment only; no view or update type is listed.
            yield return new(DataAccessLevelType.AssignRole, localizer);
        }
        else if (category == BusinessObjectType.BusinessUnit)
        {
            yield return new(DataAccessLevelType.ViewBusinessUnit, localizer);
            yield return new(DataAccessLevelType.UpdateBusinessUnit, localizer);
        }
        else if (category == BusinessObjectType.ConfigurationItem)
        {
            yield return new(DataAccessLevelType.ViewConfigurationItem, localizer);
        }
        else if (category == BusinessObjectType.UserConditionalGroup)
        {
            yield return new(DataAccessLevelType.ViewUserConditionalGroup, localizer);
            yield return new(DataAccessLevelType.UpdateUserConditionalGroup, localizer);
            yield return new(DataAccessLevelType.DeleteUserConditionalGroup, localizer);
        }
        else if (category == BusinessObjectType.ComputerApplication)
        {
            // Application access goes beyond view, update and delete to include install and
            // uninstall, five types in all.
            yield return new(DataAccessLevelType.ViewComputerApplication, localizer);
            yield return new(DataAccessLevelType.UpdateComputerApplication, localizer);
            yield return new(DataAccessLevelType.DeleteComputerApplication, localizer);
            yield return new(DataAccessLevelType.InstallComputerApplication, localizer);
            yield return new(DataAccessLevelType.UninstallComputerApplication, localizer);
        }
        else if (category == BusinessObjectType.WebsiteBookmark)
        {
            yield return new(DataAccessLevelType.ViewWebsiteBookmark, localizer);
        }
        else if (category == BusinessObjectType.ReportMenu)
        {
            yield return new(DataAccessLevelType.ViewReportMenu, localizer);
        }
        else if (category == BusinessObjectType.ReportMenuGroup)
        {
            yield return new(DataAccessLevelType.ViewReportMenuGroup, localizer);
        }
        else if (category == BusinessObjectType.Report)
        {
            yield return new(DataAccessLevelType.ViewReport, localizer);
        }
        else if (category == BusinessObjectType.PackageRelease)
        {
            yield return new(DataAccessLevelType.ViewPackageRelease, localizer);
        }
        else if (category == BusinessObjectType.DevicesDiscovery)
        {
            yield return new(DataAccessLevelType.ViewDevicesDiscovary, localizer);
        }
        else if (category == BusinessObjectType.Roam)
        {
            yield return new(DataAccessLevelType.ViewRoam, localizer);
        }
        else if (category == BusinessObjectType.InventoryItem)
        {
            // Inventory items have the widest set after AccessLevel: view, update, delete, import,
            // export and assign.
            yield return new(DataAccessLevelType.ViewInventoryItem, localizer);
            yield return new(DataAccessLevelType.UpdateInventoryItem, localizer);
            yield return new(DataAccessLevelType.DeleteInventoryItem, localizer);
            yield return new(DataAccessLevelType.ImportInventoryItem, localizer);
            yield return new(DataAccessLevelType.ExportInventoryItem, localizer);
            yield return new(DataAccessLevelType.AssignInventoryItem, localizer);
        }
        else if (category == BusinessObjectType.PhysicalDevice)
        {
            yield return new(DataAccessLevelType.ViewPhysicalDevice, localizer);
        }
        else if (category == BusinessObjectType.TransactionLog)
        {
            yield return new(DataAccessLevelType.ViewTransactionLog, localizer);
        }
        else if (category == BusinessObjectType.LicenseContract)
        {
            yield return new(DataAccessLevelType.ViewLicenseContract, localizer);
        }
        else if (category == BusinessObjectType.TargetObject)
        {
            // Target objects add a lookup type ahead of view, update and delete.
            yield return new(DataAccessLevelType.LookupTargetObject, localizer);
            yield return new(DataAccessLevelType.ViewTargetObject, localizer);
            yield return new(DataAccessLevelType.UpdateTargetObject, localizer);
            yield return new(DataAccessLevelType.DeleteTargetObject, localizer);
        }
        else if (category == BusinessObjectType.GroupTaggedEntity)
        {
            // Grouped tagged entities offer update only, with no view type.
            yield return new(DataAccessLevelType.UpdateGroupTaggedEntity, localizer);
        }
        else if (category == BusinessObjectType.SLADefinition)
        {   
            yield return new(DataAccessLevelType.ViewSLADefinition, localizer);
        }
        else if (category == BusinessObjectType.SLAReport)
        {
            yield return new(DataAccessLevelType.ViewSLAReport, localizer);
        }
        else if (category == BusinessObjectType.Timeline)
        {
            yield return new(DataAccessLevelType.ViewTimelineLog, localizer);
        }
        else if (category == BusinessObjectType.EventTimeLine) { 
            yield return new(DataAccessLevelType.ViewEventTimelineLog, localizer);
        }
        else if (category == BusinessObjectType.Supplier)
        {
            yield return new(DataAccessLevelType.ViewSupplier, localizer);
            yield return new(DataAccessLevelType.UpdateSupplier, localizer);
            yield return new(DataAccessLevelType.DeleteSupplier, localizer);
        }
        else if (category == BusinessObjectType.Dashboard)
        {
            yield return new(DataAccessLevelType.ViewDashboard, localizer);
        }
        else if (category == BusinessObjectType.AuditLog)
        {
            yield return new(DataAccessLevelType.ViewAuditLog, localizer);
        }
        else if (category == BusinessObjectType.BusinessCalendar)
        {
            yield return new(DataAccessLevelType.ViewBusinessCalendar, localizer);
            yield return new(DataAccessLevelType.UpdateBusinessCalendar, localizer);
            yield return new(DataAccessLevelType.DeleteBusinessCalendar, localizer);
        }
        else if (category == BusinessObjectType.SLACondition)
        {
            // SLA conditions get view, update and delete, while SLADefinition above offers view
            // only.
            yield return new(DataAccessLevelType.ViewSLACondition, localizer);
            yield return new(DataAccessLevelType.UpdateSLACondition, localizer);
            yield return new(DataAccessLevelType.DeleteSLACondition, localizer);
        }
    }
}
