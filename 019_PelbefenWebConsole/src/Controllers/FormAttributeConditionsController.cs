/*
 * Drives the console pages that configure a form attribute: which records it may pick and the
 * conditions attached to it. GET Details loads the attribute and its form, then picks a
 * data-filter builder and a preview selection grid. The choice depends on the form's business
 * object (Issue, Document or ConfigurationItem) and on the attribute's system code, or on its
 * dictionary definition. POST Details rebuilds those pieces and saves the submitted filter
 * expression and selection view through UpdateFormAttributesCommand. Create and Edit turn a
 * condition type into a typed parameters model and then into a matching API command. SelectType,
 * Remove and the attribute-definition lookups feed the dialogs.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using FormAttributeConditionType = Pelbefen.Shared.FormAttributeConditionType;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetCondition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Core.OrganizationType;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Models.Project;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueImpact;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using Pelbefen.Web.Console.Models.Reports.Configurationitem;
using Pelbefen.Web.Console.Models.Reports.CMDB;
using Pelbefen.Web.Console.Models.Reports.Document;
using Pelbefen.Web.Console.Models.Reports.Issue;
using Pelbefen.Web.Console.Models.Reports.IssueType;
using Pelbefen.Web.Console.Models.Reports.IssueWorkLogType;
using Pelbefen.Web.Console.Models.Reports.KnowledgeBase;
using Pelbefen.Web.Console.Models.Reports.Person;
using Pelbefen.Web.Console.Models.Reports.Product;
using Pelbefen.Web.Console.Models.Reports.Project;
using Pelbefen.Web.Console.Models.Reports.UserGroup;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.Role;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;
using static Pelbefen.Web.Console.Helpers.ClaimsPrincipalExtensions;

namespace Pelbefen.Web.Console.Controllers
{
	/// <summary>
	/// Gets apiContext and mapper through the base constructor and uses them in every action.
	/// InitializedGridReport, ApplyModelErrors and the JsonNotSucceed...Partial responses are
	/// called here without being declared in this class.
	/// </summary>
	public class FormAttributeConditionsController : BaseHorizonController
	{    
		/// <summary>
		/// Used only by the SelectType actions to build SelectFormAttributeConditionTypeVM. Its
		/// resources are keyed on RuleConditionsController, not on this controller.
		/// </summary>
		private readonly IStringLocalizer<RuleConditionsController> _ruleConditionsLocalizer;
        /// <summary>
        /// Handed to AssetManagementFilterVM and to AssetSelectGridVM.Initialize for asset
        /// attributes, on both Issue and Document forms.
        /// </summary>
        private readonly IStringLocalizer<AssetVM> _assetLocalizer;
        /// <summary>
        /// Used by ConfigurationItemFilterVM. It is also the localizer given to
        /// DictionaryValueFilterVM for custom dictionary attributes.
        /// </summary>
        private readonly IStringLocalizer<ConfigurationItemVM> _ciLocalizer;
        /// <summary>
        /// Besides PersonFilterVM, this localizer is passed to the product, project, knowledge
        /// base, contact and document filters, none of which have their own localizer field here.
        /// </summary>
        private readonly IStringLocalizer<PersonVM> _personLocalizer;
        /// <summary>
        /// Read only inside InitializeOrganizationFilterGridAsync, which builds the organization
        /// filter.
        /// </summary>
        private readonly IStringLocalizer<OrganizationVM> _organizationLocalizer;
        /// <summary>
        /// Used for the organizational-structure filter that goes with the tree preview grid.
        /// </summary>
        private readonly IStringLocalizer<OrganizationalStructureVM> _organizationalStructureLocalizer;
        /// <summary>
        /// Used for the location-structure filter that goes with the tree preview grid.
        /// </summary>
        private readonly IStringLocalizer<LocationStructureVM> _locationStructureLocalizer;
        /// <summary>
        /// Used only by IssueWorkLogTypeFilterVM for the IssueWorkLogType system attribute.
        /// </summary>
        private readonly IStringLocalizer<IssueWorkLogTypeVM> _issueWorkLogTypeLocalizer;
        /// <summary>
        /// Assigned in the constructor, but the product filter below is built with _personLocalizer
        /// instead.
        /// </summary>
        private readonly IStringLocalizer<ProductVM> _productLocalizer;
        /// <summary>
        /// Given to the user group filter and grid. IssueTypeFilterVM is also built with this
        /// localizer.
        /// </summary>
        private readonly IStringLocalizer<UserGroupVM> _userGroupLocalizer;
        /// <summary>
        /// Used by IssueFilterVM for the child and parent issue attributes.
        /// </summary>
        private readonly IStringLocalizer<IssueVM> _issueLocalizer;
        /// <summary>
        /// Passed as the second localizer to every filter view model, and to asset and
        /// configuration item grid initialization.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> _sharedlocalizer;
        /// <summary>
        /// Handed to the Initialize calls of the asset, configuration item, issue and document
        /// selection grids.
        /// </summary>
        private readonly TranslationService _translationService;

        /// <summary>
        /// The parameter named localizer fills _ruleConditionsLocalizer. NotificationService,
        /// apiContext and mapper go only to the base constructor. The assignments below follow a
        /// different order from the parameters, which makes no difference because each just stores
        /// a reference.
        /// </summary>
        public FormAttributeConditionsController(ApiContext apiContext, IStringLocalizer<RuleConditionsController> localizer, IStringLocalizer<AssetVM> assetLocalizer, IStringLocalizer<ConfigurationItemVM> ciLocalizer, IStringLocalizer<PersonVM> personLocalizer, IStringLocalizer<OrganizationVM> organizationLocalizer, IStringLocalizer<OrganizationalStructureVM> organizationalStructureLocalizer, IStringLocalizer<LocationStructureVM> locationStructureLocalizer, IStringLocalizer<ProductVM> productLocalizer, IStringLocalizer<UserGroupVM> userGroupLocalizer, IStringLocalizer<SharedResource> sharedlocalizer, IStringLocalizer<IssueWorkLogTypeVM> issueWorkLogTypeLocalizer, IStringLocalizer<IssueVM> issueLocalizer, TranslationService translationService, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
		{
            _ruleConditionsLocalizer = localizer;
            _assetLocalizer = assetLocalizer;
            _ciLocalizer = ciLocalizer;
            _personLocalizer = personLocalizer;
            _organizationLocalizer = organizationLocalizer;
            _organizationalStructureLocalizer = organizationalStructureLocalizer;
            _locationStructureLocalizer = locationStructureLocalizer;
            _productLocalizer = productLocalizer;
            _sharedlocalizer = sharedlocalizer;
			_translationService = translationService;
            _userGroupLocalizer = userGroupLocalizer;
            _issueWorkLogTypeLocalizer = issueWorkLogTypeLocalizer;
            _issueLocalizer = issueLocalizer;
        }

        /// <summary>
        /// Builds the attribute configuration page. It holds a deferred grid of the attribute's
        /// conditions and, where the attribute selects records, a filter builder seeded with the
        /// stored DataFilter plus a preview grid. Attributes that match no branch, such as a plain
        /// text attribute, get only the condition grid and the stored ids. The result goes to the
        /// Details view, which posts back to the overload below.
        /// </summary>
        public async Task<IActionResult> Details(Guid? viewDefinitionId, Guid attributeId)
        {
            // WithAttributes() makes the API include the attribute definition, so
            // formAttribute.Attribute can be read for its Name, DataType, DictionaryDefinitionId
            // and SystemAttributeCode.
            var formAttribute = await apiContext.FormAttributeClient.WithAttributes().GetAsync(attributeId);
            // The owning form's BusinessObject decides which branch family applies. Its Id scopes
            // the condition grid.
            var form = await apiContext.FormDefinition.GetAsync(formAttribute.FormId);
            FormAttributeConditionDetailsVM model= new FormAttributeConditionDetailsVM()
            {
                Grid = await InitializedGridReport(new FormAttributeConditionGridVM(attributeId, formAttribute.Attribute.Name, form.Id) { Deffered = true }, viewDefinitionId)
            };
            // Starts from the stored selection view. Most branches pass this value to
            // InitializedGridReport and then replace it with grid.SelectedViewDefinitionId. The
            // stored id therefore acts as the requested view, and the resolved one is what the
            // page shows.
            model.SelectionViewDefinitionId = formAttribute.SelectViewDefinitionId;
            // Carried to the view so the page knows the attribute's parent form attribute.
            model.ParentAttributeId = formAttribute.ParentId;
            // Format "N" writes the Guid as 32 hex digits without hyphens, giving a name like
            // Selection_ followed by those digits. Non-tree selection grids use this one name per
            // attribute; the structure tree grids use fixed names.
            var gridName = $"Selection_{attributeId:N}";
            // Takes the custom dictionary path only when the attribute has no system code, points
            // at a dictionary definition and has the DictionaryValue data type. Any other
            // attribute falls to the else branch. There, an attribute without a system code
            // matches none of the code comparisons and ends up with only DataFilters set.
            if (formAttribute.Attribute.SystemAttributeCode == null && formAttribute.Attribute.DictionaryDefinitionId != null && (formAttribute.Attribute.DataType == AttributeDataType.DictionaryValue || formAttribute.Attribute.DataType == AttributeDataType.DictionaryValue))
            {
                        // The dictionary definition comes from the cached client. .Value is safe
                        // here because the condition above already rejected a null
                        // DictionaryDefinitionId.
                        var definition = await apiContext.CachedDictionaryDefinitions.GetAsync(formAttribute.Attribute.DictionaryDefinitionId.Value);
                        // Tree-shaped dictionaries get no filter builder and no preview grid. For
                        // them, only the raw DataFilters string set after this block reaches the
                        // view.
                        if (!definition.IsTree)
                        {
                            // The filter is bound to this dictionary definition id, so the builder
                            // offers fields of that dictionary's values.
                            model.DataFilter = new DictionaryValueFilterVM(formAttribute.Attribute.DictionaryDefinitionId.Value, _ciLocalizer, _sharedlocalizer);
                            await model.DataFilter.Initialize(apiContext, mapper);
                            // The stored filter string is applied only after Initialize, so the
                            // builder is already set up when it receives the saved expression.
                            model.DataFilter.Expression = formAttribute.DataFilter;
                            // The two true flags and Unlocked = true are passed the same way by
                            // the other selection grids in this action.
                            var grid = new DictionaryValueGridVM(gridName, formAttribute.Attribute.DictionaryDefinitionId.Value, true, true) { Unlocked = true };

                            await grid.Initialize(apiContext);
                            // Here the stored SelectViewDefinitionId is passed directly. It is the
                            // same value that seeded model.SelectionViewDefinitionId above.
                            model.SelectionPreviewGrid = await InitializedGridReport<DictionaryValueGridVM>(grid, formAttribute.SelectViewDefinitionId);
                            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                        }
                    // DataFilters carries the raw stored expression to the view. The form posts it
                    // back, and the POST action saves it.
                    model.DataFilters = formAttribute.DataFilter;
            }
            else
            {
                // Filled only in the asset and configuration item branches, each of which fetches
                // relation types just before building its grid.
                List<CIRelationTypeVM> relationTypes;
                // BusinessObject is an int on the form, so the enum is cast for comparison.
                if (form.BusinessObject == (int)BusinessObjectType.Issue)
                {
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets)
                    {
                        // Besides its localizers, the asset filter gets
                        // ClaimsForFiltrationConst.FilterAssetManagement.
                        model.DataFilter = new AssetManagementFilterVM(_assetLocalizer, _sharedlocalizer, ClaimsForFiltrationConst.FilterAssetManagement);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;

                        // Relation types are mapped from API DTOs to CIRelationTypeVM because the
                        // asset grid's Initialize takes the view-model list.
                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());

                        // User.IsAgent() is read from the current principal and passed to the
                        // asset grid along with the usual flags.
                        var grid = new AssetSelectGridVM(gridName, User.IsAgent(), true, true) { Unlocked = true };
                        // Asset column definitions come from the cached CMDB attribute definitions
                        // for the Asset business object. The fourth argument is passed as null.
                        await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset), relationTypes, null, _sharedlocalizer, _assetLocalizer, mapper, _translationService);
                        model.SelectionPreviewGrid = await InitializedGridReport<AssetSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else if(formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems)
                    {
                        // The configuration item filter is paired with a grid whose columns come
                        // from the CMDB ConfigurationItem attribute definitions.
                        model.DataFilter = new ConfigurationItemFilterVM(_ciLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
                        var grid = new ConfigurationItemSelectGridVM(gridName, true, true) { Unlocked = true };
                        // Unlike the asset grid, this Initialize also receives the current User.
                        await grid.Initialize(apiContext, User, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem), relationTypes, _sharedlocalizer, _translationService);
                        model.SelectionPreviewGrid = await InitializedGridReport<ConfigurationItemSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssuePersons)
                    {
                        // The general persons attribute uses the person filter and the person
                        // selection grid. The reporter, observer, service recipient and document
                        // persons branches repeat the same steps.
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporter || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson)
                    {
                        // Reporter and observer share one branch because both select a single
                        // person from the same grid.
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganization)
                    {
                        // The reporter organization delegates to the shared helper. The helper
                        // sets the filter, the preview grid and the resolved selection view on the
                        // model.
                        await InitializeOrganizationFilterGridAsync(model, gridName,formAttribute.DataFilter, model.SelectionViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient)
                    {
                        // The service recipient also picks from the person grid, with the stored
                        // filter as the starting expression.
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueProducts)
                    {
                        // The product branch builds its filter and grid without calling any
                        // Initialize method. It then goes straight to InitializedGridReport.
                        model.DataFilter = new ProductFilterVM(_personLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ProductSelectGridVM(gridName,true, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ProductSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueProjects)
                    {
                        // The project grid is constructed with a single flag, unlike most other
                        // selection grids here, and it also skips Initialize.
                        model.DataFilter = new ProjectFilterVM(_personLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ProjectSelectGridVM(gridName, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ProjectSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBaseArticleList)
                    {
                        // The knowledge base article list gets a filter builder but no preview
                        // grid. SelectionPreviewGrid stays unset, and SelectionViewDefinitionId
                        // keeps its stored value.
                        model.DataFilter = new KnowledgeBaseFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterUserGroup)
                    {
                        // The reporter user group filter is not initialized in this GET branch.
                        // Its grid lists user groups with the group-type argument left null.
                        model.DataFilter = new UserGroupFilterVM(_userGroupLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        // Roles and billing rate unit multipliers are fetched only because
                        // UserGroupGridVM needs them to build its columns.
                        var roles = await apiContext.Roles.GetAllAsync();
                        var units = await apiContext.OrganizationContractBillingRateUnitMultiplier.GetAllAsync();
                        // Editable = false keeps the preview read-only. The null argument leaves
                        // user groups unrestricted by type.
                        var grid = new UserGroupGridVM(_userGroupLocalizer, roles, units, true, true, true, null, gridName) { Unlocked = true, Editable = false };
                        // This branch passes the stored SelectViewDefinitionId directly instead of
                        // the value on the model. Before any branch runs, both hold the same
                        // value.
                        model.SelectionPreviewGrid = await InitializedGridReport<UserGroupGridVM>(grid, formAttribute.SelectViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup)
                    {
                        model.DataFilter = new UserGroupFilterVM(_userGroupLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var roles = await apiContext.Roles.GetAllAsync();
                        var units = await apiContext.OrganizationContractBillingRateUnitMultiplier.GetAllAsync();
                        // For the assignee group, the grid is built with UserGroupType.Group, so
                        // it previews user groups of that type only.
                        var grid = new UserGroupGridVM(_userGroupLocalizer, roles, units, true, true, true, UserGroupType.Group, gridName) { Unlocked = true, Editable = false };
                        model.SelectionPreviewGrid = await InitializedGridReport<UserGroupGridVM>(grid, formAttribute.SelectViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganizationContact)
                    {
                        // The reporter organization contact filter reuses _personLocalizer. Its
                        // grid columns come from the attributes of the default Contact form.
                        model.DataFilter = new ContactFilterVM(_personLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        // GetAllForDefaultFormAsync returns form attributes. Select keeps only
                        // their attribute definitions, which become the contact grid's column
                        // list.
                        var grid = new ContactSelectGridVM(gridName, (await  apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c=>c.Attribute).ToList(), true, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ContactSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson)
                    {
                        // The assignee person gets an initialized person filter but no preview
                        // grid.
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueWorkLogType)
                    {
                        // The issue work log type gets a filter only, built with its own
                        // localizer.
                        model.DataFilter = new IssueWorkLogTypeFilterVM(_issueWorkLogTypeLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueType)
                    {
                        // The issue type filter is neither initialized nor paired with a grid.
                        // Only the stored expression is set.
                        model.DataFilter = new IssueTypeFilterVM(_userGroupLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueChildIssue 
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueParentIssue)
                    {
                        // Child and parent issue attributes share an IssueFilterVM built with two
                        // false flags and the FilterIssue claim constant.
                        model.DataFilter = new IssueFilterVM(_issueLocalizer, _sharedlocalizer,false,false,ClaimsForFiltrationConst.FilterIssue);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        {
                            var grid = new IssueSelectGridVM(gridName, true, true) { Unlocked = true };
                            // The issue selection grid needs the translation service when it
                            // initializes.
                            await grid.Initialize(apiContext, _translationService);
                            model.SelectionPreviewGrid = await InitializedGridReport<IssueSelectGridVM>(grid, model.SelectionViewDefinitionId);
                            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                        }
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientOrganizationalStructure
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueOrganizationalStructure)
                    {
                        model.DataFilter = new OrganizationalStructureFilterVM(_organizationalStructureLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        {
                            // Tree grids use a fixed name instead of gridName, so the view
                            // addresses them by that literal.
                            var grid = new AllOrganizationalStructureGridVM("TreeListOrganizationalStructures", User, true, true) { Unlocked = true };
                            await grid.Initialize(apiContext, User);
                            model.SelectionPreviewGrid = await InitializedGridReport<AllOrganizationalStructureGridVM>(grid, model.SelectionViewDefinitionId);
                            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                        }
                        // TreeGrid tells the view to render the preview as a tree list instead of
                        // a flat grid.
                        model.GridType = FormAttributeConditionDetailsVM.FormAttributeConditionGridType.TreeGrid;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterLocationStructure 
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientLocationStructure
                     || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure)
                    {
                        // Three location-structure codes (reporter, service recipient and the
                        // issue's own) share this filter and tree grid.
                        model.DataFilter = new LocationStructureFilterVM(_locationStructureLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        {
                            // The location tree grid has its own fixed name in this GET action.
                            var grid = new AllLocationStructureGridVM("TreeListOrganizationalStructures2", User, true, true) { Unlocked = true };
                            await grid.Initialize(apiContext, User);
                            model.SelectionPreviewGrid = await InitializedGridReport<AllLocationStructureGridVM>(grid, model.SelectionViewDefinitionId);
                            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                        }
                        // Marks the location preview as a tree grid, the same as for
                        // organizational structures.
                        model.GridType = FormAttributeConditionDetailsVM.FormAttributeConditionGridType.TreeGrid;
                    }
                    // Runs after every Issue branch, including when no system code matched, so the
                    // stored expression always reaches the view for Issue forms.
                    model.DataFilters = formAttribute.DataFilter;
                }
                else
                if (form.BusinessObject == (int)BusinessObjectType.Document)
                {
                    // Document forms support the parent document, contracting and contractor
                    // organizations with their contacts, persons and assets.
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentParentDocument)
                    {
                        model.DataFilter = new DocumentFilterVM(_personLocalizer, _sharedlocalizer, false);
                        // The cast selects DocumentFilterVM's own Initialize(apiContext) overload,
                        // which takes no mapper.
                        await ((DocumentFilterVM)model.DataFilter).Initialize(apiContext);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new DocumentSelectGridVM(gridName, true, true) { Unlocked = true };
                        // The document grid is initialized with null as its second argument,
                        // followed by the user and the translation service.
                        await grid.Initialize(apiContext,null,User,_translationService);
                        model.SelectionPreviewGrid = await InitializedGridReport<DocumentSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractingOrganization
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractorOrganization
                    ) 
                    {
                        // Contracting and contractor organizations both use the shared
                        // organization helper with the stored filter and view id.
                        await InitializeOrganizationFilterGridAsync(model, gridName,formAttribute.DataFilter, model.SelectionViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractingOrganizationContact
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractorOrganizationContact
                    )
                    {
                        // Contact attributes on documents mirror the issue reporter organization
                        // contact branch.
                        model.DataFilter = new ContactFilterVM(_personLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ContactSelectGridVM(gridName, (await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).ToList(), true, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ContactSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPersons)
                    {
                        // Document persons use the same person filter and grid as the issue person
                        // attributes.
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentAssets)
                    {
                        // Document assets repeat the issue asset setup, including the relation
                        // types and the CMDB asset definitions.
                        model.DataFilter = new AssetManagementFilterVM(_assetLocalizer, _sharedlocalizer, ClaimsForFiltrationConst.FilterAssetManagement);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;

                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());

                        var grid = new AssetSelectGridVM(gridName, User.IsAgent(), true, true) { Unlocked = true };
                        await grid.Initialize(apiContext,await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset), relationTypes, null, _sharedlocalizer, _assetLocalizer, mapper, _translationService);
                        model.SelectionPreviewGrid = await InitializedGridReport<AssetSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                        // Runs after every Document branch, so the stored expression reaches the
                        // view even when no system code matched.
                        model.DataFilters = formAttribute.DataFilter;
                }
                else
                if (form.BusinessObject == (int)BusinessObjectType.ConfigurationItem)
                {
                    // On configuration item forms, only the relation mapper attribute and the
                    // asset distributor organization get a builder.
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.CIRelationMapper)
                    {
                        model.DataFilter = new ConfigurationItemFilterVM(_ciLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
                        var grid = new ConfigurationItemSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem), relationTypes, _sharedlocalizer, _translationService);   
                        // This branch does not copy grid.SelectedViewDefinitionId back. The model
                        // keeps the stored selection view id.
                        model.SelectionPreviewGrid = await InitializedGridReport<ConfigurationItemSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
					if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDistributorOrganization)
					{
						// The asset distributor organization uses the shared organization helper
						// with the stored expression.
						await InitializeOrganizationFilterGridAsync(model, gridName, formAttribute.DataFilter, model.SelectionViewDefinitionId);
					}
					// Runs after both configuration item branches, so the view always gets the
					// stored expression here.
					model.DataFilters = formAttribute.DataFilter;
                }
			}
            // Forms whose business object is not Issue, Document or ConfigurationItem reach this
            // point with only the condition grid and the seeded ids set.
            return View(model);
        }

        /// <summary>
        /// Saves the attribute's data filter and selection view, then redisplays the page. The
        /// filter builder and preview grid are rebuilt because they are not posted back. Some
        /// branches seed the builder with the posted model.DataFilters and others with the stored
        /// formAttribute.DataFilter. The update command copies every other attribute property from
        /// the freshly loaded form attribute.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> Details(Guid? viewDefinitionId, Guid attributeId, FormAttributeConditionDetailsVM model)
        {
            // "[object Object]" is the text a JavaScript object becomes when turned into a string,
            // so such a value holds no usable expression. Both it and a missing value are saved as
            // no filter.
            if (model.DataFilters == "[object Object]" || model.DataFilters == null)
            {
                model.DataFilters = null;
            }
            // The attribute and form are reloaded from the API, so the command below copies the
            // current stored settings rather than posted ones.
            var formAttribute = await apiContext.FormAttributeClient.WithAttributes().GetAsync(attributeId);
            var form = await apiContext.FormDefinition.GetAsync(formAttribute.FormId);
            // The condition grid is rebuilt on each post because the view needs it again and it is
            // not part of the posted data.
            model.Grid = await InitializedGridReport(new FormAttributeConditionGridVM(attributeId, formAttribute.Attribute.Name, form.Id) { Deffered = true }, viewDefinitionId);

            var gridName = $"Selection_{attributeId:N}";
            // Unlike GET, this tests the system code first. A system attribute never reaches the
            // dictionary path. An attribute without a code gets a builder only when it is a
            // non-tree DictionaryValue attribute.
            if (formAttribute.Attribute.SystemAttributeCode == null)
            {
                if (formAttribute.Attribute.DictionaryDefinitionId != null && (formAttribute.Attribute.DataType == AttributeDataType.DictionaryValue || formAttribute.Attribute.DataType == AttributeDataType.DictionaryValue))
                {
                    
                        // Reads the cached definition to tell tree dictionaries apart. Tree
                        // dictionaries again get no builder or grid.
                        var definition = await apiContext.CachedDictionaryDefinitions.GetAsync(formAttribute.Attribute.DictionaryDefinitionId.Value);
                        if (!definition.IsTree)
                        {
                            model.DataFilter = new DictionaryValueFilterVM(formAttribute.Attribute.DictionaryDefinitionId.Value, _ciLocalizer, _sharedlocalizer);
                            await model.DataFilter.Initialize(apiContext, mapper);
                            // The dictionary builder is redisplayed with the stored expression,
                            // not the one just posted.
                            model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new DictionaryValueGridVM(gridName, formAttribute.Attribute.DictionaryDefinitionId.Value, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext);
                        // The selection view id is not replaced here, so the posted
                        // SelectionViewDefinitionId is what the command saves.
                        model.SelectionPreviewGrid = await InitializedGridReport<DictionaryValueGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                }
            }
            else
            {
                // Assigned only in the asset, configuration item and document asset branches of
                // this action.
                List<CIRelationTypeVM> relationTypes;
                if (form.BusinessObject == (int)BusinessObjectType.Issue)
                {
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets)
                    {
                        model.DataFilter = new AssetManagementFilterVM(_assetLocalizer, _sharedlocalizer, ClaimsForFiltrationConst.FilterAssetManagement);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The issue asset builder is reseeded with the posted expression, so the
                        // redisplayed page shows what was submitted.
                        model.DataFilter.Expression = model.DataFilters;

                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());

                        var grid = new AssetSelectGridVM(gridName, User.IsAgent(), true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset), relationTypes, null, _sharedlocalizer, _assetLocalizer, mapper, _translationService);
                        // The posted SelectionViewDefinitionId is left untouched here and goes
                        // into the command unchanged.
                        model.SelectionPreviewGrid = await InitializedGridReport<AssetSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems)
                    {
                        model.DataFilter = new ConfigurationItemFilterVM(_ciLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The configuration item builder also shows the posted expression after
                        // saving.
                        model.DataFilter.Expression = model.DataFilters;
                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
                        var grid = new ConfigurationItemSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem), relationTypes, _sharedlocalizer, _translationService);
                        // As with assets, the posted selection view id is kept for the save.
                        model.SelectionPreviewGrid = await InitializedGridReport<ConfigurationItemSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);

                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssuePersons)
                    {
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The general persons builder is reseeded from the posted filter. The grid
                        // uses the stored view id only for display.
                        model.DataFilter.Expression = model.DataFilters;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporter || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson)
                    {
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // Reporter and observer also show the posted expression after saving.
                        model.DataFilter.Expression = model.DataFilters;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganization)
                    {
                        // Passes the posted filter and the stored view id. The helper then
                        // overwrites model.SelectionViewDefinitionId with the grid's resolved view
                        // before the command is built.
                        await InitializeOrganizationFilterGridAsync(model, gridName, model.DataFilters, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient)
                    {
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The service recipient builder shows the stored expression. Its grid uses
                        // the posted view id, and that id is not replaced.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, model.SelectionViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueProducts)
                    {
                        model.DataFilter = new ProductFilterVM(_personLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ProductSelectGridVM(gridName, true, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ProductSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        // Product and project branches overwrite the posted
                        // SelectionViewDefinitionId with the grid's resolved one, which is the
                        // value then saved.
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueProjects)
                    {
                        model.DataFilter = new ProjectFilterVM(_personLocalizer, _sharedlocalizer);
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ProjectSelectGridVM(gridName, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ProjectSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBaseArticleList)
                    {
                        model.DataFilter = new KnowledgeBaseFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The knowledge base builder shows the stored expression. No grid is
                        // rebuilt, so the posted view id is saved as it is.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterUserGroup)
                    {
                        model.DataFilter = new UserGroupFilterVM(_userGroupLocalizer, _sharedlocalizer);
                        // In this POST action, the reporter user group filter is initialized
                        // before the posted expression is applied.
                        await model.DataFilter.Initialize(apiContext, mapper);
                        model.DataFilter.Expression = model.DataFilters;
                        var roles = await apiContext.Roles.GetAllAsync();
                        var units = await apiContext.OrganizationContractBillingRateUnitMultiplier.GetAllAsync();
                        var grid = new UserGroupGridVM(_userGroupLocalizer, roles, units, true, true, true, null, gridName) { Unlocked = true, Editable = false };
                        // The preview uses the stored view id, while the posted id is kept for the
                        // save.
                        model.SelectionPreviewGrid = await InitializedGridReport<UserGroupGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup)
                    {
                        model.DataFilter = new UserGroupFilterVM(_userGroupLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The assignee group builder also reflects the posted expression.
                        model.DataFilter.Expression = model.DataFilters;
                        var roles = await apiContext.Roles.GetAllAsync();
                        var units = await apiContext.OrganizationContractBillingRateUnitMultiplier.GetAllAsync();
                        var grid = new UserGroupGridVM(_userGroupLocalizer, roles, units, true, true, true, UserGroupType.Group, gridName) { Unlocked = true, Editable = false };
                        // The grid is limited to UserGroupType.Group, as in the GET action.
                        model.SelectionPreviewGrid = await InitializedGridReport<UserGroupGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganizationContact)
                    {
                        model.DataFilter = new ContactFilterVM(_personLocalizer, _sharedlocalizer);
                        // Contact attributes show the stored expression and adopt the grid's
                        // resolved view id for the save.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ContactSelectGridVM(gridName, (await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).ToList(), true, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ContactSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson)
                    {
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The assignee person builder gets the stored expression and no grid.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueWorkLogType)
                    {
                        model.DataFilter = new IssueWorkLogTypeFilterVM(_issueWorkLogTypeLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The work log type builder gets the stored expression.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueType)
                    {
                        model.DataFilter = new IssueTypeFilterVM(_userGroupLocalizer, _sharedlocalizer);
                        // The issue type filter gets the stored expression without initialization.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueChildIssue
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueParentIssue)
                    {
                        model.DataFilter = new IssueFilterVM(_issueLocalizer, _sharedlocalizer, false, false, ClaimsForFiltrationConst.FilterIssue);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // Child and parent issue builders are reseeded with the posted expression.
                        model.DataFilter.Expression = model.DataFilters;
                        {
                            var grid = new IssueSelectGridVM(gridName, true, true) { Unlocked = true };
                            await grid.Initialize(apiContext, _translationService);
                            // The posted view id is kept for the save. The preview uses the stored
                            // one.
                            model.SelectionPreviewGrid = await InitializedGridReport<IssueSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
                        }
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientOrganizationalStructure
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueOrganizationalStructure)
                    {
                        model.DataFilter = new OrganizationalStructureFilterVM(_organizationalStructureLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The organizational structure builder shows the stored expression. The
                        // tree grid's resolved view id replaces the posted one.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        {
                            var grid = new AllOrganizationalStructureGridVM("TreeListOrganizationalStructures", User, true, true) { Unlocked = true };
                            await grid.Initialize(apiContext, User);
                            model.SelectionPreviewGrid = await InitializedGridReport<AllOrganizationalStructureGridVM>(grid, model.SelectionViewDefinitionId);
                            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                        }
                        // Keeps the tree rendering on the redisplayed page.
                        model.GridType = FormAttributeConditionDetailsVM.FormAttributeConditionGridType.TreeGrid;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterLocationStructure
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientLocationStructure
                     || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure)
                    {
                        model.DataFilter = new LocationStructureFilterVM(_locationStructureLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // The location structure builder shows the stored expression. Its tree
                        // grid's view id replaces the posted one.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        {
                            var grid = new AllLocationStructureGridVM("TreeListOrganizationalStructures", User, true, true) { Unlocked = true };
                            await grid.Initialize(apiContext, User);
                            model.SelectionPreviewGrid = await InitializedGridReport<AllLocationStructureGridVM>(grid, model.SelectionViewDefinitionId);
                            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                        }
                        // Keeps the tree rendering for location structures after the post.
                        model.GridType = FormAttributeConditionDetailsVM.FormAttributeConditionGridType.TreeGrid;
                    }
                }
                else
                if (form.BusinessObject == (int)BusinessObjectType.Document)
                {
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentParentDocument)
                    {
                        model.DataFilter = new DocumentFilterVM(_personLocalizer, _sharedlocalizer, false);
                        await ((DocumentFilterVM)model.DataFilter).Initialize(apiContext);
                        // The parent document builder is reseeded with the posted expression.
                        model.DataFilter.Expression = model.DataFilters;
                        var grid = new DocumentSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, null, User, _translationService);
                        // The posted selection view id is kept for the save here.
                        model.SelectionPreviewGrid = await InitializedGridReport<DocumentSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractingOrganization
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractorOrganization
                    )
                    {
                        // Contracting and contractor organizations pass the posted filter. The
                        // helper then resets the selection view id to the grid's resolved one.
                        await InitializeOrganizationFilterGridAsync(model, gridName, model.DataFilters, formAttribute.SelectViewDefinitionId);
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractingOrganizationContact
                    || formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractorOrganizationContact
                    )
                    {
                        model.DataFilter = new ContactFilterVM(_personLocalizer, _sharedlocalizer);
                        // Document contact attributes redisplay the stored expression and save the
                        // grid-resolved view id.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new ContactSelectGridVM(gridName, (await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).ToList(), true, true) { Unlocked = true };
                        model.SelectionPreviewGrid = await InitializedGridReport<ContactSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPersons)
                    {
                        model.DataFilter = new PersonFilterVM(_personLocalizer, _sharedlocalizer);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // Document persons redisplay the stored expression and save the
                        // grid-resolved view id.
                        model.DataFilter.Expression = formAttribute.DataFilter;
                        var grid = new PersonSelectGridVM(gridName, true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, User);
                        model.SelectionPreviewGrid = await InitializedGridReport<PersonSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                    else
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentAssets)
                    {
                        model.DataFilter = new AssetManagementFilterVM(_assetLocalizer, _sharedlocalizer, ClaimsForFiltrationConst.FilterAssetManagement);
                        await model.DataFilter.Initialize(apiContext, mapper);
                        // Document assets redisplay the stored expression and save the
                        // grid-resolved view id.
                        model.DataFilter.Expression = formAttribute.DataFilter;

                        relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());

                        var grid = new AssetSelectGridVM(gridName, User.IsAgent(), true, true) { Unlocked = true };
                        await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset), relationTypes, null, _sharedlocalizer, _assetLocalizer, mapper, _translationService);
                        model.SelectionPreviewGrid = await InitializedGridReport<AssetSelectGridVM>(grid, model.SelectionViewDefinitionId);
                        model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
                    }
                }
                else
                if (form.BusinessObject == (int)BusinessObjectType.ConfigurationItem)
                {
                    if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.CIRelationMapper)
                    {
					    model.DataFilter = new ConfigurationItemFilterVM(_ciLocalizer, _sharedlocalizer);
						await model.DataFilter.Initialize(apiContext, mapper);
						// The relation mapper builder shows the posted expression. Its view id is
						// not replaced, so the posted one is saved.
						model.DataFilter.Expression = model.DataFilters;
						relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
						var grid = new ConfigurationItemSelectGridVM(gridName, true, true) { Unlocked = true };
						await grid.Initialize(apiContext, User, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem), relationTypes, _sharedlocalizer, _translationService);
						model.SelectionPreviewGrid = await InitializedGridReport<ConfigurationItemSelectGridVM>(grid, formAttribute.SelectViewDefinitionId);
					}
					else
					if (formAttribute.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDistributorOrganization)
					{
						// The asset distributor organization goes through the helper, which
						// replaces the view id with the grid's resolved one.
						await InitializeOrganizationFilterGridAsync(model, gridName, model.DataFilters, formAttribute.SelectViewDefinitionId);
					}
				}
			}
			// A filter whose JSON holds only a logic operator, for example {"logic":"and"} with no
			// filters array, has no conditions. It is saved as null, so an emptied builder clears
			// the stored filter.
			if(model.DataFilters == "{\"logic\":\"and\"}" || model.DataFilters == "{\"logic\":\"or\"}")
            {
                model.DataFilters = null;
            }
            // The API updates form attributes through a form-level command. This one carries a
            // single entry for the edited attribute.
            var command = new UpdateFormAttributesCommand()
            {
                FormId = form.Id,
                Attributes = new List<FormAttributeForManipulationDto>
                {
                    new FormAttributeForManipulationDto()
                    {
                        // The entry is keyed by the attribute definition id, not the form
                        // attribute id. The properties that follow are copied from the stored
                        // record so they stay as they were.
                        AttributeId = formAttribute.Attribute.Id,
                        AttributeRequired = formAttribute.AttributeRequired,
                        DefaultValue = formAttribute.DefaultValue,
                        ControlOptions = formAttribute.ControlOptions,
                        FormId = formAttribute.FormId,
                        LayoutOrderIndex = formAttribute.LayoutOrderIndex,
                        LayoutSectionNumber = formAttribute.LayoutSectionNumber,
                        FormAttributeTabId = formAttribute.FormAttributeTabId,
                        DataFilter = model.DataFilters,
                        Label = formAttribute.Label,
                        Mask = formAttribute.Mask,
                        SelectViewDefinitionId = model.SelectionViewDefinitionId,
                    }
                }
            };

            // When model binding failed, nothing is sent, and the page is simply redisplayed with
            // the rebuilt parts.
            if (ModelState.IsValid)
            {
                // UpdateAttributes reports success with 200 OK. Any other status is turned into
                // model errors and a user notification.
                var response = await apiContext.FormDefinition.UpdateAttributes(command);                
                if (response.StatusCode != HttpStatusCode.OK)
                {
                   await ApplyModelErrorsAndNotiffyUserAsync(response);
                }
            }
            // The same view is returned after success and after failure, so errors appear on the
            // redisplayed page.
            return View(model);
        }

        /// <summary>
        /// Serves the condition grid through Kendo's DataSourceRequest. The API returns all
        /// conditions of the form attribute, and ToDataSourceResult applies the grid's paging,
        /// sorting and filtering before mapping each item to FormAttributeConditionVM.
        /// formAttributeId must be supplied, because Value on an empty Guid? throws
        /// InvalidOperationException.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? formAttributeId)
        {
            var data = await apiContext.FormAttributeConditionClient.GetAllRelatedToFormAttribute(formAttributeId.Value);
            return Json(data.ToDataSourceResult(request, attr => mapper.Map<FormAttributeConditionVM>(attr)));
        }

        /// <summary>
        /// Opens the dialog for a new condition of the chosen type. The int from SelectType is cast
        /// to FormAttributeConditionType, and the switch creates the matching empty parameters
        /// model. The model is then tagged with the rule, the form attribute and the shared partial
        /// view name.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
        public async Task<IActionResult> Create(int conditionTypeId, Guid? ruleId, Guid? formAttributeId)
        {
            BaseConditionParamsVM vm = null;
            switch ((FormAttributeConditionType)conditionTypeId)
            {
                case FormAttributeConditionType.IssueCategory:
                    // Only the issue category type preloads option data: the category tree for the
                    // dropdown.
                    vm = new IssueCategoryConditionParamsVM()
                    {
                        Categories = await GetIssueCategories()
                    };
                    break;
                case FormAttributeConditionType.IssueReporterOrganization:
                    {
                        vm = new IssueReporterOrganizationConditionParamsVM()
                        {
                        };
                    }
                    break;    
                case FormAttributeConditionType.UserHasRole:
                    {
                        vm = new UserHasRoleConditionParamsVM()
                        {
                        };
                    }
                    break;    
                case FormAttributeConditionType.UserFromConditionalGroup:
                    {
                        vm = new UserFromConditionalGroupConditionParamsVM()
                        {
                        };
                    }
                    break;
                // AttributeIsTrue and IsTrue share BooleanConditionParamsVM. The POST action tells
                // them apart by ConditionType.
                case FormAttributeConditionType.AttributeIsTrue:
                case FormAttributeConditionType.IsTrue:
                    {
                        vm = new BooleanConditionParamsVM()
                        {

                        };
                    }
                    break;
                // Both dictionary condition types use DictionaryConditionParamsVM, which also
                // carries the left-hand operand attribute.
                case FormAttributeConditionType.AttributeDictionaryConsistOfValues:
                case FormAttributeConditionType.DictionaryConsistOfValues:
                    {
                        vm = new DictionaryConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.DocumentType:
                    {
                        vm = new DocumentTypeConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.OrganizationType:
                    {
                        vm = new OrganizationTypeConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.IssueStatus:
                    {
                        vm = new IssueStatusConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.IssueAsset:
                    {
                        vm = new IssueAssetConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.IssueConfigurationItem:
                    {
                        vm = new IssueConfigurationItemConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.IssuePriority:
                    {
                        vm = new IssuePriorityConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.IssueImpact:
                    {
                        vm = new IssueImpactConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.CommunicationChannel:
                    {
                        vm = new CommunicationChannelConditionParamsVM()
                        {
                        };
                    }
                    break;
                    case FormAttributeConditionType.IssueWorkLogType:
                    {
                        vm = new IssueWorkLogTypeConditionParamsVM()
                        {
                        };
                    }
                    break;
                case FormAttributeConditionType.AssetState:
                    {
                        vm = new AssetStateConditionParamsVM()
                        {
                        };
                    }
                    break;
            }
            vm.RuleId = ruleId;
            // The ! only silences the compiler's nullable warning. Value still throws when
            // formAttributeId is absent.
            vm.FormAttributeId = formAttributeId!.Value;
            // Create and Edit both render their type-specific fields through this one partial, and
            // the view model names it.
            vm.ContentPartialViewName = $"FormAttributeConditions/EditableRuleCondition";
            return PartialView(vm);
        }

        /// <summary>
        /// Creates a condition from the posted parameters. Each branch casts model to the derived
        /// type for its ConditionType. A model bound to another type throws InvalidCastException,
        /// which the catch reports as a model error. AutoMapper fills the shared fields, and the
        /// type-specific id lists are copied by hand.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
        public async Task<IActionResult> Create(BaseConditionParamsVM model)
        {
            // On invalid input, the partial is rendered again inside a JSON failure response.
            if (!ModelState.IsValid)
            {                
                // Category tree data is not posted back, so it is fetched again before the partial
                // is rendered.
                if((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueCategory)
                {
                    ((IssueCategoryConditionParamsVM)model).Categories = await GetIssueCategories();
                }
                model.ContentPartialViewName = $"FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // Stays null when ConditionType matches none of the branches below.
                ApiResponse<FormAttributeConditionDto> response = null;
                if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueCategory)
                {
                    // AutoMapper fills the common command fields from the model. The category ids
                    // are then set explicitly from the derived model.
                    var command = mapper.Map<CreateIssueCategoryFormAttributeConditionCommand>(model);
                    command.IssueCategoryIds = ((IssueCategoryConditionParamsVM)model).IssueCategoryIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueReporterOrganization)
                {
                    var command = mapper.Map<CreateIssueReporterOrganizationFormAttributeConditionCommand>(model);
                    command.OrganizationIds = ((IssueReporterOrganizationConditionParamsVM)model).OrganizationIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.UserHasRole)
                {
                    var command = mapper.Map<CreateUserHasRoleFormAttributeConditionCommand>(model);
                    command.RoleIds = ((UserHasRoleConditionParamsVM)model).RoleIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.UserFromConditionalGroup)
                {
                    var command = mapper.Map<CreateUserFromConditionalGroupFormAttributeConditionCommand>(model);
                    command.ConditionalGroupIds = ((UserFromConditionalGroupConditionParamsVM)model).ConditionalGroupIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.AttributeIsTrue || (FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IsTrue)
                {
                    // Boolean conditions send the expected Value and the attribute it is compared
                    // against.
                    var command = mapper.Map<CreateBooleanFormAttributeConditionCommand>(model);
                    command.Value = ((BooleanConditionParamsVM)model).Value;
                    command.LeftOperandAttributeId = ((BooleanConditionParamsVM)model).LeftOperandAttributeId;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.AttributeDictionaryConsistOfValues || (FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.DictionaryConsistOfValues)
                {
                    // Dictionary conditions send the chosen dictionary values and the attribute
                    // they apply to.
                    var command = mapper.Map<CreateDictionaryFormAttributeConditionCommand>(model);
                    command.DictionaryValues = ((DictionaryConditionParamsVM)model).DictionaryValues;
                    command.LeftOperandAttributeId = ((DictionaryConditionParamsVM)model).LeftOperandAttributeId;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.DocumentType)
                {
                    var command = mapper.Map<CreateDocumentTypeFormAttributeConditionCommand>(model);
                    command.DocumentTypeIds = ((DocumentTypeConditionParamsVM)model).DocumentTypeIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.OrganizationType)
                {
                    var command = mapper.Map<CreateOrganizationTypeFormAttributeConditionCommand>(model);
                    command.OrganizationTypeIds = ((OrganizationTypeConditionParamsVM)model).OrganizationTypeIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueStatus)
                {
                    var command = mapper.Map<CreateIssueStatusFormAttributeConditionCommand>(model);
                    command.IssueStatusIds = ((IssueStatusConditionParamsVM)model).IssueStatusIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueConfigurationItem)
                {
                    var command = mapper.Map<CreateIssueConfigurationItemFormAttributeConditionCommand>(model);
                    command.ConfigurationItemIds = ((IssueConfigurationItemConditionParamsVM)model).ConfigurationItemIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueAsset)
                {
                    var command = mapper.Map<CreateIssueAssetFormAttributeConditionCommand>(model);
                    command.AssetIds = ((IssueAssetConditionParamsVM)model).AssetIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssuePriority)
                {
                    var command = mapper.Map<CreateIssuePriorityFormAttributeConditionCommand>(model);
                    command.IssuePriorityIds = ((IssuePriorityConditionParamsVM)model).IssuePriorityIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueImpact)
                {
                    var command = mapper.Map<CreateIssueImpactFormAttributeConditionCommand>(model);
                    command.IssueImpactIds = ((IssueImpactConditionParamsVM)model).IssueImpactIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.CommunicationChannel)
                {
                    var command = mapper.Map<CreateIssueCommunicationChannelFormAttributeConditionCommand>(model);
                    command.CommunicationChannelIds = ((CommunicationChannelConditionParamsVM)model).CommunicationChannelIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.IssueWorkLogType)
                {
                    var command = mapper.Map<CreateIssueWorkLogTypeConditionCommand>(model);
                    command.WorkLogTypeIds = ((IssueWorkLogTypeConditionParamsVM)model).WorkLogTypeIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }    
                else if ((FormAttributeConditionType)model.ConditionType == FormAttributeConditionType.AssetState)
                {
                    var command = mapper.Map<CreateAssetStateFormAttributeConditionCommand>(model);
                    command.AssetStateIds = ((AssetStateConditionParamsVM)model).AssetStateIds;
                    response = await apiContext.FormAttributeConditionClient.CreateAsync(command);
                }
                // Create expects 201 Created. On another status, ApplyModelErrors copies the API's
                // errors into ModelState. If that adds none, execution falls through and the
                // client receives success true.
                if (response.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(response);
                    if(!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes a model-level error (empty key), so the partial
                // shows it above the fields.
                ModelState!.AddModelError("", ex.Message);
                model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedCreatePartial(model);
            }
            // The client-side dialog reads success to close itself and refresh the condition list.
            return Json(new { success = true });
        }

        /// <summary>
        /// Loads an existing condition and wraps it in the parameters model for its type. Each
        /// model's constructor copies the stored values from the DTO. The issue category model also
        /// reloads the category tree.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToAttributes)]
        public async Task<IActionResult> Edit(Guid id)
        {
            var condition = await apiContext.FormAttributeConditionClient.GetAsync(id);

            BaseConditionParamsVM vm = null;

            // ConditionType is stored as an int, so each enum member is cast for comparison.
            if (condition.ConditionType == (int)FormAttributeConditionType.IssueCategory)
            {
                vm = new IssueCategoryConditionParamsVM(condition)
                {
                    Categories = await GetIssueCategories()
                };
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.UserFromConditionalGroup)
            {
                vm = new UserFromConditionalGroupConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssueReporterOrganization)
            {
                vm = new IssueReporterOrganizationConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.DocumentType)
            {
                vm = new DocumentTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.OrganizationType)
            {
                vm = new OrganizationTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.UserHasRole)
            {
                vm = new UserHasRoleConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.AttributeIsTrue || condition.ConditionType == (int)FormAttributeConditionType.IsTrue)
            {
                vm = new BooleanConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssueConfigurationItem)
            {
                vm = new IssueConfigurationItemConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssueAsset)
            {
                vm = new IssueAssetConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.AttributeDictionaryConsistOfValues || condition.ConditionType == (int)FormAttributeConditionType.DictionaryConsistOfValues)
            {
                vm = new DictionaryConditionParamsVM(condition);
                // The left operand attribute is found by scanning all form attributes with
                // definitions for the first whose Attribute.Id matches LeftOperandAttributeId.
                var attr = (await apiContext.FormAttributeClient.WithAttributes().GetAllAsync()).FirstOrDefault(c => c.Attribute.Id == condition.LeftOperandAttributeId)?.Attribute;
                // For DictionaryValue attributes, stored values are turned into value ids so the
                // editor can preselect them.
                if (attr.DataType == AttributeDataType.DictionaryValue)
                {
                    var definition = await apiContext.CachedDictionaryDefinitions.GetAsync((Guid)attr.DictionaryDefinitionId);
                    var converted = vm as DictionaryConditionParamsVM;
                    // Keeps the definition values whose Value matches a stored string and returns
                    // their Ids as strings. For example, stored ["High"] and a definition value
                    // {Value "High", Id g} give ["g"]. The order follows definition.Values, and
                    // stored strings with no matching value are dropped.
                    converted.DictionaryValues = definition.Values.Where(v => converted.DictionaryValues.Any(d => d == v.Value)).Select(c => c.Id.ToString()).ToList();
                }
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssueStatus)
            {
                vm = new IssueStatusConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssuePriority)
            {
                vm = new IssuePriorityConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssueImpact)
            {
                vm = new IssueImpactConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.CommunicationChannel)
            {
                vm = new CommunicationChannelConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.IssueWorkLogType)
            {
                vm = new IssueWorkLogTypeConditionParamsVM(condition);
            }
            else if (condition.ConditionType == (int)FormAttributeConditionType.AssetState)
            {
                vm = new AssetStateConditionParamsVM(condition);
            }
            // Sets the same partial view name as Create so the shared editor renders.
            vm.ContentPartialViewName = $"FormAttributeConditions/EditableRuleCondition";
            return PartialView(vm);
        }


        /// <summary>
        /// Saves changes to an existing condition with the same casting scheme as Create. The
        /// condition id travels in model.Id, and UpdateAsync expects 200 OK.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToAttributes)]
        public async Task<IActionResult> Edit(BaseConditionParamsVM model)
        {
            if (!ModelState.IsValid)
            {                
                model.ContentPartialViewName = $"FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                ApiResponse<FormAttributeConditionDto> response = null;

                // The issue category test stands alone and the chain below starts anew. Since
                // ConditionType holds one value, at most one update is sent.
                if (model.ConditionType == (int)FormAttributeConditionType.IssueCategory)
                {
                    var command = mapper.Map<UpdateIssueCategoryFormAttributeConditionCommand>(model);
                    command.IssueCategoryIds = ((IssueCategoryConditionParamsVM)model).IssueCategoryIds;
                    // model.Id.Value assumes the edit form posted the condition id.
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }

                if (model.ConditionType == (int)FormAttributeConditionType.IssueReporterOrganization)
                {
                    var command = mapper.Map<UpdateIssueReporterOrganizationFormAttributeConditionCommand>(model);
                    command.OrganizationIds = ((IssueReporterOrganizationConditionParamsVM)model).OrganizationIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.DocumentType)
                {
                    var command = mapper.Map<UpdateDocumentTypeFormAttributeConditionCommand>(model);
                    command.DocumentTypeIds = ((DocumentTypeConditionParamsVM)model).DocumentTypeIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.OrganizationType)
                {
                    var command = mapper.Map<UpdateOrganizationTypeFormAttributeConditionCommand>(model);
                    command.OrganizationTypeIds = ((OrganizationTypeConditionParamsVM)model).OrganizationTypeIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.UserHasRole)
                {
                    var command = mapper.Map<UpdateUserHasRoleFormAttributeConditionCommand>(model);
                    command.RoleIds = ((UserHasRoleConditionParamsVM)model).RoleIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.UserFromConditionalGroup)
                {
                    var command = mapper.Map<UpdateUserFromConditionalGroupFormAttributeConditionCommand>(model);
                    command.ConditionalGroupIds = ((UserFromConditionalGroupConditionParamsVM)model).ConditionalGroupIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.AttributeIsTrue || model.ConditionType == (int)FormAttributeConditionType.IsTrue)
                {
                    // The boolean update sends the expected Value and the operand attribute, as in
                    // Create.
                    var command = mapper.Map<UpdateBooleanFormAttributeConditionCommand>(model);
                    command.Value = ((BooleanConditionParamsVM)model).Value;
                    command.LeftOperandAttributeId = ((BooleanConditionParamsVM)model).LeftOperandAttributeId;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.AttributeDictionaryConsistOfValues || model.ConditionType == (int)FormAttributeConditionType.DictionaryConsistOfValues)
                {
                    var command = mapper.Map<UpdateDictionaryFormAttributeConditionCommand>(model);
                    // The dictionary update sends the values posted by the editor, which were
                    // preselected as value ids in GET Edit.
                    command.DictionaryValues = ((DictionaryConditionParamsVM)model).DictionaryValues;
                    command.LeftOperandAttributeId = ((DictionaryConditionParamsVM)model).LeftOperandAttributeId;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.IssueStatus)
                {
                    var command = mapper.Map<UpdateIssueStatusFormAttributeConditionCommand>(model);
                    command.IssueStatusIds = ((IssueStatusConditionParamsVM)model).IssueStatusIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.IssueConfigurationItem)
                {
                    var command = mapper.Map<UpdateIssueConfigurationItemFormAttributeConditionCommand>(model);
                    command.ConfigurationItemIds = ((IssueConfigurationItemConditionParamsVM)model).ConfigurationItemIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.IssueAsset)
                {
                    var command = mapper.Map<UpdateIssueAssetFormAttributeConditionCommand>(model);
                    command.AssetIds = ((IssueAssetConditionParamsVM)model).AssetIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.IssuePriority)
                {
                    var command = mapper.Map<UpdateIssuePriorityFormAttributeConditionCommand>(model);
                    command.IssuePriorityIds = ((IssuePriorityConditionParamsVM)model).IssuePriorityIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.IssueImpact)
                {
                    var command = mapper.Map<UpdateIssueImpactFormAttributeConditionCommand>(model);
                    command.IssueImpactIds = ((IssueImpactConditionParamsVM)model).IssueImpactIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.CommunicationChannel)
                {
                    var command = mapper.Map<UpdateIssueCommunicationChannelFormAttributeConditionCommand>(model);
                    command.CommunicationChannelIds = ((CommunicationChannelConditionParamsVM)model).CommunicationChannelIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.IssueWorkLogType)
                {
                    var command = mapper.Map<UpdateIssueWorkLogTypeConditionCommand>(model);
                    command.WorkLogTypeIds = ((IssueWorkLogTypeConditionParamsVM)model).WorkLogTypeIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                else if (model.ConditionType == (int)FormAttributeConditionType.AssetState)
                {
                    var command = mapper.Map<UpdateAssetStateFormAttributeConditionCommand>(model);
                    command.AssetStateIds = ((AssetStateConditionParamsVM)model).AssetStateIds;
                    response = await apiContext.FormAttributeConditionClient.UpdateAsync(command, model.Id.Value);
                }
                // A non-OK response becomes model errors. Without any, the action reports success.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    ApplyModelErrors(response);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a failed cast or a null response, are reported as a
                // model-level error in the edit partial.
                ModelState!.AddModelError("", ex.Message);
                model.ContentPartialViewName = "FormAttributeConditions/EditableRuleCondition";
                return await JsonNotSucceedEditPartial(model);
            }
            // Returned when the update succeeded, or when a non-OK response added no model error.
            return Json(new { success = true });
        }
       
        /// <summary>
        /// Fetches all issue categories, maps them to IssueCategoryVM and hands them to
        /// DropDownTreeItemModelConverter as IDropDownTreeItemModel items. The converter produces
        /// the tree nodes for the category dropdown.
        /// </summary>
        private async Task<List<DropDownTreeItemModel>> GetIssueCategories()
        {
            var issueCategories = await apiContext.IssueCategories.GetAllAsync();
            var issueCategoriesVM = mapper.Map<List<IssueCategoryVM>>(issueCategories);
            return new DropDownTreeItemModelConverter().Convert(issueCategoriesVM.Cast<IDropDownTreeItemModel>().ToList());
        }

        /// <summary>
        /// Lists boolean attribute definitions for the boolean condition editor. Definitions are
        /// deduplicated by Name before the type filter, keeping the first occurrence. If the first
        /// attribute called Urgent is Numeric and a later one is Bit, Urgent is left out. Results
        /// are ordered by LabelTranslated.
        /// </summary>
        public async Task<JsonResult> GetAllFormBooleanAttributeDefinitions(Guid? formAttributeId = null)
        {
            var forms = await apiContext.FormAttributeClient.WithAttributes().GetAllAsync();
            var definitions = forms.Select(a => a.Attribute).GroupBy(c => c.Name).Select(g => g.First()).Where(a => a.DataType == AttributeDataType.Bit).OrderBy(a => a.LabelTranslated);
            return Json(definitions);
        }

        /// <summary>
        /// Lists dictionary attributes for the dictionary condition editor, deduplicated by Name
        /// with the first occurrence kept. The || binds loosest, so IssueAccessPermissionsType is
        /// included whatever its data type. Other entries must be DictionaryValue, UserDefined and
        /// not one of the five excluded issue system codes.
        /// </summary>
        public async Task<JsonResult> GetAllFormDictionaryAttributeDefinitions()
        {
            var forms = await apiContext.FormAttributeClient.WithAttributes().GetAllAsync();
            var definitions = forms.Select(a => a.Attribute).GroupBy(c => c.Name).Select(g => g.First()).Where(a =>
            (a.DataType == AttributeDataType.DictionaryValue ||
            a.DataType == AttributeDataType.DictionaryValue) &&
                                                                (a.UserDefined == true && a.SystemAttributeCode != SystemAttributeCode.IssueOrganizationalStructure
                                                                    && a.SystemAttributeCode != SystemAttributeCode.IssueLocationStructure
                                                                    && a.SystemAttributeCode != SystemAttributeCode.IssuePersons
                                                                    && a.SystemAttributeCode != SystemAttributeCode.IssueConfigurationItems
                                                                    && a.SystemAttributeCode != SystemAttributeCode.IssueAssets)
                                                                || a.SystemAttributeCode == SystemAttributeCode.IssueAccessPermissionsType
                                                                ).OrderBy(a => a.LabelTranslated);
            // The cached dictionary definitions supply the dictionary names appended to the labels
            // below.
            var customDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
            foreach (var item in definitions)
            {
                // Appends the dictionary's name in brackets when one is found. A label Priority
                // tied to a dictionary named Levels becomes "Priority [Levels]". Without a match,
                // the label is left as it is.
                item.LabelTranslated += customDefinitions.FirstOrDefault(x => x.Id == item.DictionaryDefinitionId)?.Name != null ? " [" + customDefinitions.FirstOrDefault(x => x.Id == item.DictionaryDefinitionId)?.Name + "]" : "";
            }
            return Json(definitions);
        }

        /// <summary>
        /// Lists numeric attribute definitions, deduplicated by Name with the first kept, ordered
        /// by translated label.
        /// </summary>
        public async Task<JsonResult> GetAllFormNumericAttributeDefinitions()
        {
            var forms = await apiContext.FormAttributeClient.WithAttributes().GetAllAsync();
            var definitions = forms.Select(a => a.Attribute).GroupBy(c => c.Name).Select(g => g.First()).Where(a => a.DataType == AttributeDataType.Numeric).OrderBy(a => a.LabelTranslated);

            return Json(definitions);
        }

        /// <summary>
        /// Builds the condition type chooser. When a parent form attribute with a system code is
        /// given, the offered types follow that code. Otherwise they follow the form's type.
        /// </summary>
        public async Task<IActionResult> SelectType(Guid? formId, Guid? parentFormAttributeId = null)
        {
            var form = await apiContext.FormDefinition.GetAsync(formId.GetValueOrDefault());

            if (parentFormAttributeId.HasValue)
            {
                var parent = await apiContext.FormAttributeClient.WithAttributes().GetAsync(parentFormAttributeId.Value);
                if (parent.Attribute.SystemAttributeCode != null)
                {
                    // The parent's system code takes precedence over the form type. A parent
                    // without a code falls through to the form-based list.
                    return PartialView(new SelectFormAttributeConditionTypeVM(_ruleConditionsLocalizer, parent.Attribute.SystemAttributeCode.Value));
                }
            }
            return PartialView(new SelectFormAttributeConditionTypeVM(_ruleConditionsLocalizer, form.Type));
        }

        /// <summary>
        /// Confirms the chosen type. The client then opens Create with selectedTypeId as
        /// conditionTypeId.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> SelectType(SelectFormAttributeConditionTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                // On invalid input, the chooser is rebuilt with only the localizer, without the
                // form- or code-based type list.
                return await JsonNotSucceedPartial("SelectType",new SelectFormAttributeConditionTypeVM(_ruleConditionsLocalizer));
            }
            return Json(new { success = true, selectedTypeId = model.SelectedConditionTypeId });
        }

        /// <summary>
        /// Deletes a condition. The API must answer 204 No Content, and any other status is passed
        /// on as 400 Bad Request.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToAttributes)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.FormAttributeConditionClient.RemoveAsync(id);

            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        /// <summary>
        /// Shared setup for organization-valued attributes: the organization filter seeded with
        /// filterExpression and an organization selection preview grid. It replaces
        /// model.SelectionViewDefinitionId with the grid's resolved view. In the POST action, that
        /// means the saved view id comes from here rather than from the posted form.
        /// </summary>
        private async Task InitializeOrganizationFilterGridAsync(FormAttributeConditionDetailsVM model, string gridName, string filterExpression, Guid? viewDefinitionId)
        {
            model.DataFilter = new OrganizationFilterVM(_organizationLocalizer, _sharedlocalizer);
            await model.DataFilter.Initialize(apiContext, mapper);
            // The expression is applied after Initialize, the same order the inline branches use.
            model.DataFilter.Expression = filterExpression;
            var grid = new OrganizationSelectGridVM(gridName, true, true) { Unlocked = true };
            await grid.Initialize(apiContext, User);
            // viewDefinitionId is only the requested view. The id actually selected is read back
            // from the grid on the next line.
            model.SelectionPreviewGrid = await InitializedGridReport<OrganizationSelectGridVM>(grid, viewDefinitionId);
            model.SelectionViewDefinitionId = grid.SelectedViewDefinitionId;
        }
    }
}
