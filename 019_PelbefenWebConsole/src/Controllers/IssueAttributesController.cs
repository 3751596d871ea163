/*
 * Serves the issue attribute-definition screens and the JSON lookups that other issue views use.
 * Create, edit, remove and form-layout work is handed to the generic attribute-definition base
 * class, which is built here for BusinessObjectType.Issue; the overrides mostly add permission
 * requirements. The lookup actions get the full definition list and filter it in memory. Most of
 * them cast the value of base.GetAll's JsonResult to List<AttributeDefinitionVM>, so they depend
 * on that return shape; any other shape throws InvalidCastException.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueAttribute;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Closes the generic base over GetAttributeDefinitionListQuery, so any list querying the base does
/// uses that query type.
/// </summary>
public class IssueAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
{
    /// <summary>
    /// Resource strings for issue views, used only to label the two virtual attributes in
    /// AllForSort.
    /// </summary>
    private IStringLocalizer<IssueVM> _issueLocalizer;

    /// <summary>
    /// The IssueAttributeClient is passed on as the base's attribute client, so _attributeClient in
    /// AllForSort reads issue definitions.
    /// </summary>
    public IssueAttributesController(IStringLocalizer<SharedResource> localizer, IStringLocalizer<IssueVM> issuelocalizer, TranslationService translationService, IssueAttributeClient attributeClient, ApiContext apiContext, NotificationService notificationService, IMemoryCache memoryCache, IMapper mapper) : base(localizer, attributeClient, translationService, apiContext, notificationService, memoryCache, mapper, BusinessObjectType.Issue)
    {
        _issueLocalizer = issuelocalizer;
    }

    /// <summary>
    /// Unlike the lookup actions below, this action requires FullAccessToIssueAttributes. It starts
    /// the grid from an empty grid model and passes null as the last argument.
    /// </summary>
    [AuthorizePolice(PermissionCode.FullAccessToIssueAttributes)]
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        //if user has no rights to edit issue attribute definitions, he should not be able to see the grid, he should get a "Permission denied message" instead as the result

        return GridResult<IssueAttributeDefinitionGridVM>(new IssueAttributeDefinitionGridVM(), viewDefinitionId, null);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
    {
        // Awaits the base result and returns it unchanged; this override only attaches its own
        // attribute.
        var res = await base.All(request, dataType);

        return res;
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> AllForSort([DataSourceRequest] DataSourceRequest request, int? dataType)
    {
        // Reads DTOs straight from the client instead of going through base.GetAll, so the items
        // are AttributeDefinitionDto rather than view models.
        List<AttributeDefinitionDto> list = await _attributeClient.GetAllAsync();

        Guid[] excludedAttributes = [
            SystemAttributeCode.IssueDocuments,
            SystemAttributeCode.IssueIssue,
            SystemAttributeCode.IssueOrganization,
            SystemAttributeCode.IssueServiceCompanies,
            SystemAttributeCode.IssueAssets,
            SystemAttributeCode.IssueCostCenters,
            SystemAttributeCode.DocumentReceivedDate,
            SystemAttributeCode.DocumentPostedDate,
            SystemAttributeCode.IssueProducts,
            SystemAttributeCode.IssueProjects,
            SystemAttributeCode.IssuePersons,
            SystemAttributeCode.IssueTags,
            SystemAttributeCode.IssueReporterLocationStructure,
            SystemAttributeCode.IssueConfigurationItems
        ];

        // A null system code is coalesced so Contains gets a plain Guid to compare with the
        // exclusion array.
        list.RemoveAll(x => excludedAttributes.Contains(x.SystemAttributeCode ?? Guid.Empty));
        // Each request gives these two entries a new random code, so clients should identify them
        // by Name and not by code. They are added after RemoveAll, so the exclusion filter never
        // removes them.
        list.Add(new AttributeDefinitionDto() { LabelTranslated = _issueLocalizer["RemainingResolutionTime"].Value, Name = "ResolutionTime", SystemAttributeCode = Guid.NewGuid() });//add 2 additional virtual attributes
        list.Add(new AttributeDefinitionDto() { LabelTranslated = _issueLocalizer["RemainingResponseTime"].Value, Name = "ResponseTime", SystemAttributeCode = Guid.NewGuid() });//add 2 additional virtual attributes

        //sort all attributes in the list by its translated label
        list = list.OrderBy(x => x.LabelTranslated).ToList();

        //move the IssueCreatedDate attribute to the top of the list
        var createdDateAttribute = list.FirstOrDefault(x => x.Name == "IssueCreatedDate");
        // When IssueCreatedDate is present it is pinned first after the sort. For example, sorted
        // labels [Assignee, Created, Priority] become [Created, Assignee, Priority].
        if (createdDateAttribute != null)
        {
            list.Remove(createdDateAttribute);
            list.Insert(0, createdDateAttribute);
        }

        // Total is the final list size after removals and additions. The data-source request does
        // not page or sort the result, so the grid gets the whole list at once.
        var data = new DataSourceResult() { Data = list, Total = list.Count };

        return Json(data);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> GetAllStringAttributes()
    {
        // Asks the base for all definitions with a null argument, casts the JSON value back to
        // view models and returns only those with the String data type.
        var list = (List<AttributeDefinitionVM>)((JsonResult)await base.GetAll(null)).Value;

        return Json(list.Where(x => x.DataTypeId == AttributeDataType.String || x.DataTypeId == AttributeDataType.String));
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> GetAttributesForSetIssueAttributesFromIssueContentAction()
    {
        // Same cast as in the other lookups; it throws if the base result is not a JsonResult
        // holding a List<AttributeDefinitionVM>.
        var list = (List<AttributeDefinitionVM>)((JsonResult)await base.GetAll(null)).Value;

        var allowedSystemCodes = new List<Guid>()
        {
            SystemAttributeCode.IssueReporterEmail,
            SystemAttributeCode.IssueReporterPhoneNumber,
            SystemAttributeCode.IssueSubject,
            SystemAttributeCode.IssueDescription,
            SystemAttributeCode.IssueExternalKey
        };

        // Keeps String attributes that are either custom (no system code) or one of the five
        // listed system fields. A String attribute coded IssueSubject is kept. A String attribute
        // with any other system code is dropped, and so is any attribute that is not of type
        // String.
        list = list.Where(x => x.DataTypeId == AttributeDataType.String &&
                                      (!x.SystemAttributeCode.HasValue ||
                                       allowedSystemCodes.Contains(x.SystemAttributeCode.Value))
        ).ToList();

        return Json(list);
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> GetAllPersonAttributes()
    {
        var list = (List<AttributeDefinitionVM>)((JsonResult)await base.GetAll(null)).Value;

        var personAttributeSystemCodes = new List<Guid>()
        {
            SystemAttributeCode.IssuePersons,
            SystemAttributeCode.IssueReporter,
            SystemAttributeCode.IssueAssigneePerson,
            SystemAttributeCode.IssueObserverPerson
        };

        // Only attributes with one of the four person-related system codes pass; custom attributes
        // have no code and are always excluded.
        return Json(list.Where(x => x.SystemAttributeCode.HasValue && personAttributeSystemCodes.Contains(x.SystemAttributeCode.Value)));
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> GetParentAttributesForChildCIDependsAttribute(Guid? childAttributeId)
    {
        var list = (List<AttributeDefinitionVM>)((JsonResult)await base.GetAll(null)).Value;

        // Candidate parents are Reference attributes tied to the configuration-items system code.
        var res = list.Where(x => x.DataTypeId == AttributeDataType.Reference &&
                                  x.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);

        //Do not list self, because this may lead to infinite loop
        if (childAttributeId.HasValue)
        {
            // Leaving out the child's own id keeps an attribute from being offered as its own
            // parent.
            res = res.Where(x => x.Id != childAttributeId);
        }        

        return Json(res);
    }

    /// <summary>
    /// Each definition-management override (Create, Edit, Remove) only adds the
    /// FullAccessToIssueAttributes requirement; the behaviour comes from the base.
    /// </summary>
    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToIssueAttributes)]
    public override Task<IActionResult> Create()
    {
        return base.Create();
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToIssueAttributes)]
    public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
    {
        return base.Create(model);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToIssueAttributes)]
    public override Task<IActionResult> Edit(Guid id)
    {
        return base.Edit(id);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToIssueAttributes)]
    public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
    {
        return base.Edit(model);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToIssueAttributes)]
    public override Task<IActionResult> Remove(Guid id)
    {
        return base.Remove(id);
    }

    /// <summary>
    /// Saving form attributes needs only PossibilityToEditIssue. The server body size limit is
    /// lifted, and form parsing accepts multipart bodies and single values of up to 40,000,000
    /// bytes and up to 10,000 values, so large form layouts can be posted.
    /// </summary>
    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    [DisableRequestSizeLimit()]
    [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
    public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
    {
        return base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
    }

    /// <summary>
    /// The form-layout actions from here down (assign, remove, default values, control options)
    /// share the edit-issue permission instead of full attribute access.
    /// </summary>
    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null)
    {
        return base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
    {
        return base.AssignAttribute(model, index);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override Task<IActionResult> RemoveAttribute(Guid formAttributeId)
    {
        return base.RemoveAttribute(formAttributeId);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override Task<IActionResult> SelectDefaultValue(Guid id)
    {
        return base.SelectDefaultValue(id);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
    {
        return base.SelectDefaultValue(model);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
    {
        return base.SelectControlOptions(id, ControlOptions);
    }

    /// <summary>
    /// This overload is synchronous and returns the base result directly, with no Task.
    /// </summary>
    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
    public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
    {
        return base.SelectControlOptions(model);
    }
}
