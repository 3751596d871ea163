/*
 * Serves the CI relation screens: the relation grid and its JSON data, a paged server-side export,
 * create and edit forms, removing and disabling relations, choosing an issue category for
 * access-permission actions, and refreshing attribute visibility while a form is being filled in.
 * Every action works through the injected ApiContext. Edit, ChangeCIRelationType and
 * AttributesVisibility use the same steps: ask for the form definitions that match a relation type
 * and its parent and child CIs, load each form's attributes and tabs, and shift each form's
 * LayoutOrderIndex values by a running offset so the forms stack in order. The HTML-returning POST
 * actions answer with JSON holding a succeed flag and, where needed, re-rendered view HTML.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The ApiContext, notification service and mapper go to the base constructor; mapper, Notify,
    /// GridResult, ExportData and the JsonNotSucceed helpers are used below without being declared
    /// in this class.
    /// </summary>
    public class CIRelationsController : BaseHorizonController
    {
        private readonly IStringLocalizer<CIRelationsController> _localizer;
        /// <summary>
        /// Supplies the localized "Progress" label for export notifications and the messages passed
        /// to the attribute validation helpers.
        /// </summary>
        private IHtmlLocalizer<SharedResource> _sharedLocalizer;
        private readonly TranslationService translationService;

        /// <summary>
        /// The API gateway for every remote call in this controller; the same instance is also
        /// handed to the base class.
        /// </summary>
        private ApiContext _apiContext;

        public CIRelationsController(IStringLocalizer<CIRelationsController> localizer, IHtmlLocalizer<SharedResource> sharedLocalizer, ApiContext apiContext, NotificationService notificationService, TranslationService translationService,
            IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            _sharedLocalizer = sharedLocalizer;
            _localizer = localizer;
            _apiContext = apiContext;
            this.translationService = translationService;
        }

        // GET: CIRelationsController
        [AuthorizePolice(PermissionCode.FullAccessToCIRelations)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // The grid view model must be initialized before its permission flags are set and
            // before it is passed to GridResult.
            var grid = new CIRelationGridVM();
            await grid.Initialize(_apiContext, translationService);
            // Each CRUD switch depends on its own permission, so a user can hold any combination
            // of edit, delete and disable rights.
            grid.CrudEditEnabled = User.HasPermission(PermissionCode.PossibilityToEditCIRelation);
            grid.CrudDeleteEnabled = User.HasPermission(PermissionCode.PossibilityToRemoveCIRelation);
            grid.CrudDisableEnabled = User.HasPermission(PermissionCode.PossibilityToDisableCIRelation);

            // viewDefinitionId may be null and is forwarded unchanged.
            return await GridResult(grid, viewDefinitionId);
        }

        /// <summary>
        /// Gives the grid its rows for a CI or a license inventory. The current HTTP Request is
        /// forwarded with the optional filters, and each include flag maps onto the matching with*
        /// argument.
        /// </summary>
        [MarkedAsSecured("Secured by data acess levels")]
        public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? configurationItemId, Guid? licenseInventoryId, bool includeOrganizationalStructure = false, bool includeLocationStructure = false, bool includePerson = false)
        {
            // Each returned DTO is wrapped in CIRelationGridInlineVM through its constructor
            // before the Kendo result is built.
            var result = (await _apiContext.CIRelations.
                            GetAllForGrid(Request, configurationItemId, licenseInventoryId: licenseInventoryId, withOrganizationalStructure: includeOrganizationalStructure, withLocationStructure: includeLocationStructure, withPerson: includePerson))

                            .ToDataSourceResult(dto => new CIRelationGridInlineVM(dto));

            return Json(result);
        }

        [HttpGet]
        [AuthorizePolice(PermissionCode.FullAccessToCIRelations)]
        public async Task<FileStreamResult> ExportServer([FromQuery(Name = "columnSettings")] List<Kendo.Core.Export.ExportColumnSettings> columnSettings, string format, string title, int[] selectedIds, bool includeOrganizationalStructure = false, bool includeLocationStructure = false, bool includePerson = false, Guid? viewDefinitionId = default)
     
        {

            _apiContext.Issues.SetTimeout(TimeSpan.FromHours(4));
            // The include options are set on the CIRelations client here, and the page callback
            // below also passes the same flags to GetAllForGrid as arguments.
            var apiClient = _apiContext.CIRelations;
            if (includeOrganizationalStructure) { apiClient.WithOrganizationalStructure(); }
            if (includeLocationStructure) { apiClient.WithLocationStructure(); }
            if (includePerson) { apiClient.WithPerson(); }


            // ExportData calls this with a page index. Each call fetches rows with the index and a
            // fixed 100, and it returns the mapped rows together with the total read from
            // result.Metadata.Paging.Total.
            Func<int, Task<(System.Collections.IEnumerable Data, int Total)>> getDataFromPage = async index =>
            {
                var result = await _apiContext.CIRelations.GetAllForGrid(Request, null, null, null, includeOrganizationalStructure, includeLocationStructure, includePerson, index, 100);
                var ds = result.Content;
                ds.ForEach(x =>
                {
                    // Both person-disabled flags are inverted for the export: null stays null,
                    // true becomes false and false becomes true.
                    x.ChildConfigurationItemPersonDisabled = x.ChildConfigurationItemPersonDisabled is null ? x.ChildConfigurationItemPersonDisabled : !x.ChildConfigurationItemPersonDisabled;
                    x.ParentConfigurationItemPersonDisabled = x.ParentConfigurationItemPersonDisabled is null ? x.ParentConfigurationItemPersonDisabled : !x.ParentConfigurationItemPersonDisabled;
                });
                // Export rows go through AutoMapper, while AllForGrid builds
                // CIRelationGridInlineVM through its constructor.
                var data = mapper.Map<List<CIRelationGridInlineVM>>(ds);
                return (data, result.Metadata.Paging.Total);
            };

            // Sends a success-level notification such as "Progress: 40%", built from the localized
            // label and the value ExportData passes in.
            Func<int, Task> progressReport = async (index) => { await Notify($"{_sharedLocalizer["Progress"].Value}: {index}%", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Success); };

            var grid = new CIRelationGridVM();
            await grid.Initialize(_apiContext, translationService);

            // The initialized grid, the column settings from the query, the title and both
            // callbacks are all handed to the base ExportData, whose file stream is returned as
            // is.
            var response = await ExportData(grid, columnSettings, title, getDataFromPage, progressReport, Request);

            return response;
        }

        /// <summary>
        /// Lists access-permission relations, with persons included, optionally narrowed to the CI
        /// linked to a person.
        /// </summary>
        [MarkedAsSecured("Secured by data acess levels")]
        public async Task<JsonResult> AllAccessPermissionsForGrid(Guid? personId = default)
        {
            Guid? ciId = null;
            if (personId != null)
            {
                var response = await _apiContext.ConfigurationItems.GetConfigurationItemIdByPersonId(personId.Value);
                // When no CI is found for the person, the action returns an empty grid result and
                // skips the relation query.
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound) { return Json(new DataSourceResult() { Data = Array.Empty<CIRelationGridInlineVM>() }); }
                ciId = response.Content;
            }
            // Without a personId, ciId stays null and is passed to GetAllForGrid unchanged.
            var result = (await _apiContext.CIRelations.
                            GetAllForGrid(Request, ciId, accessPermissionType: true, withPerson: true))
                            .ToDataSourceResult(dto => new CIRelationGridInlineVM(dto));

            return Json(result);
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddNewCIRelation)]
        // GET: CIRelationsController/Create
        public async Task<IActionResult> Create(Guid? parentId, string? configurationItemIds)
        {
            List<Guid>? ciIds = null;
            if (!string.IsNullOrEmpty(configurationItemIds))
            {
                var ci = new List<string>(configurationItemIds.Split(","));
                ciIds = ci.Select(x => new Guid(x)).ToList();
            }
            if (parentId is null)
            {
                parentId = ciIds?.FirstOrDefault();
            }

            Guid configurationItemTypeId = await _apiContext.ConfigurationItems.GetConfigurationItemTypeId(parentId.Value);

            // Permits are derived from the parent CI's type, with the relation type and both CI
            // types loaded, so the form can offer only the allowed relations.
            var _relationPermits = await _apiContext.CIRelationPermits.WithConfigurationItemRelationType().WithChildConfigurationItemType().WithParentConfigurationItemType().GetDerivedPermitsForType(configurationItemTypeId);
            var relationPermits = _relationPermits.ToList();
            var tabs = await _apiContext.FormAttributeTabClient.GetAllForForm(parentId.Value);
            // Permits are sorted by RelationDisplayName in descending order, or left empty when
            // none exist. The form starts with no attributes; they arrive later through
            // ChangeCIRelationType once a relation type is chosen.
            var model = new CIRelationFormVM()
            {
                ParentCIId = parentId,
                CIRelationPermits = (relationPermits != null && relationPermits.Count > 0 ? mapper.Map<List<CIRelationPermitVM>>(relationPermits).OrderByDescending(x => x.RelationDisplayName).ToList() : new List<CIRelationPermitVM>()),
                Attributes = new List<FormAttributeValueVM>(),
                Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs),
                SelectedCIIds = ciIds
            };
            return PartialView(model);
        }

        // POST: CIRelationsController/Create
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCIRelation)]
        public async Task<IActionResult> Create(CIRelationFormVM model)
        {
            string ci = "";
            // The permit list is computed again from the parent's type so that a re-rendered form
            // shows the choices again.
            Guid configurationItemTypeId = await _apiContext.ConfigurationItems.GetConfigurationItemTypeId(model.ParentCIId.GetValueOrDefault());
            var relationPermits = (await _apiContext.CIRelationPermits.WithConfigurationItemRelationType().WithChildConfigurationItemType().WithParentConfigurationItemType().GetDerivedPermitsForType(configurationItemTypeId)).ToList();
            model.CIRelationPermits = relationPermits != null && relationPermits.Count > 0 ? mapper.Map<List<CIRelationPermitVM>>(relationPermits).OrderByDescending(x => x.RelationDisplayName).ToList() : new List<CIRelationPermitVM>();
            // When nothing is posted, Attributes is null, so it is replaced with an empty list
            // before the attribute checks read it.
            model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);
            if (!ModelState.IsValid) { return await JsonNotSucceedCreatePartial(model); }
            var childCi = new List<string>();
            var errors = new List<string>();

            try
            {
                // With no selection, one relation is created for the parent alone.
                if (model.SelectedCIIds is null)
                {
                    model.SelectedCIIds = new();
                    model.SelectedCIIds.Add(model.ParentCIId.Value);
                }
                // One create command is sent per selected CI. Each selected id becomes ParentCIId,
                // and the attribute values are the same every time.
                foreach (var selectedId in model.SelectedCIIds)
                {
                    var createRelationCommand = model.GetCreateCIRelationCommand();
                    createRelationCommand.ParentCIId = selectedId;
                    createRelationCommand.AttributeValues = model.MappAttributes(mapper);
                    var response = await _apiContext.CIRelations.CreateRelationsAsync(createRelationCommand);
                    var content = response != null ? response.Content.Select(x => x).ToList() : null;
                    if (content.Any())
                    {
                        if (ci != "")
                        { ci += ","; }
                        // Ids returned across iterations are joined into one comma-separated
                        // string. For example, [A,B] and then [C] give "A,B,C"; this string is
                        // returned to the client on success.
                        ci += $"{string.Join(",", content.Select(x => x.ToString()).ToArray())}";
                    }

                    // A 422 response stops the loop at once and returns the edit partial with the
                    // attribute validation errors. Relations created in earlier iterations stay as
                    // they are.
                    if (response.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
                    {
                        model.ApplyAttributeValidationErrors(BusinessObjectType.CIRelation, ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                        return await JsonNotSucceedEditPartial(model);
                    }
                    else
                    {
                        // For any other status, error texts are collected for the form, and info
                        // texts are collected to be shown later as success notifications.
                        var errorsTemp = response.GetErrorList();
                        if (errorsTemp != null && errorsTemp.Count > 0)
                        {
                            errors.AddRange(errorsTemp);
                        }
                        var infos = response.GetInfoList();
                        if (infos != null && infos.Count > 0)
                        {
                            childCi.AddRange(infos);
                        }
                    }
                }
                if (childCi.Any())
                {
                    childCi.ForEach(async x => await Notify(x, Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Success));
                }
                // Collected errors are attached to ModelState, and the Create view is rendered
                // again as HTML with succeed set to false.
                if (errors.Any())
                {
                    errors.ForEach(x => ModelState.AddModelError("", x));
                    string viewHtml = await this.RenderViewAsync("Create", model, true);
                    return Json(new { succeed = false, html = viewHtml });
                }
            }
            catch (Exception ex)
            {
                // An exception's message is shown on the re-rendered Create view instead of being
                // thrown to the client.
                ModelState.AddModelError("", ex.Message);
                string viewHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new { succeed = false, html = viewHtml });
            }

            return Json(new { succeed = true, ci = ci });
        }

        // GET: CIRelationsController/Edit/5
        [AuthorizePolice(PermissionCode.PossibilityToEditCIRelation)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Loads the relation with its parent and child CIs, its relation type and its
            // attribute values, because the form lookup below needs their ids and CI types.
            var relation = await _apiContext.CIRelations.
                WithChildConfigurationItem().
                WithAttributeValues().
                WithConfigurationItemRelationType().
                WithParentConfigurationItem().
                GetAsync(id);
            var formsResponse = await _apiContext.FormDefinition.GetCIRelationFormDefinition(new()
            {
                CIRelationTypeId = relation.RelationTypeId,
                ChildCIId = relation.ChildCI.Id,
                ChildCITypeId = relation.ChildCI.CITypeId,
                ParentCIId = relation.ParentCI.Id,
                ParentCITypeId = relation.ParentCI.CITypeId
            });
            var forms = formsResponse.Content;
            // A null or empty list of form definitions ends the action with 204 No Content.
            if (forms?.Any() != true) return NoContent();
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await _apiContext.CachedDictionaryDefinitions.GetAllAsync());
            List<FormAttributeTabDto> allTabs = new();
            List<FormAttributeDto> formAttributes = new();
            int layoutorderIndex = 0;
            foreach (var form in forms)
            {
                var firstAttributes = await _apiContext.FormAttributeClient.WithChildren().GetAllForForm(form.Id);
                firstAttributes.ForEach(a => a.LayoutOrderIndex += layoutorderIndex);
                // Each form's indexes are shifted by the highest index reached so far. For
                // example, form one with 0,1,2 sets the offset to 2, and form two's 0,1 become
                // 2,3. The clash at 2 is resolved by the normalization after the loop.
                layoutorderIndex = firstAttributes.OrderBy(x => x.LayoutOrderIndex).LastOrDefault()?.LayoutOrderIndex ?? layoutorderIndex;
                formAttributes.AddRange(firstAttributes);
                allTabs.AddRange(await _apiContext.FormAttributeTabClient.GetAllForForm(form.Id));
            }
            // The view model merges the combined attribute definitions with the relation's stored
            // values. Renumbering then runs on the model's attributes, and translation runs before
            // the partial view is rendered.
            var model = new CIRelationFormVM(formAttributes, relation, dictionaries, mapper);
            NormalizeLayoutOrderIndexes(model.Attributes);
            model.Tabs = mapper.Map<List<FormAttributeTabVM>>(allTabs);
            await model.Translate(translationService);
            return PartialView(model);
        }

        // POST: CIRelationsController/Edit/5
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditCIRelation)]
        public async Task<IActionResult> Edit(CIRelationFormVM model)
        {
            model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);
            if (!ModelState.IsValid)
            {
                string invalidViewHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new { succeed = false, html = invalidViewHtml });
            }
            try
            {

                var updateRelationCommand = model.GetUpdateCIRelationCommand();
                updateRelationCommand.AttributeValues = model.MappAttributes(mapper);
                // A missing model Id becomes Guid.Empty here.
                var response = await _apiContext.CIRelations.UpdateAsync(updateRelationCommand, model.Id.GetValueOrDefault());

                // A 422 response carries validation messages; the first one, or an empty string,
                // is applied to the attributes before the edit partial is returned.
                if (response.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.CIRelation, ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                string viewHtml = await this.RenderViewAsync("Create", model, true);
                return Json(new { succeed = false, html = viewHtml });
            }
            return Json(new { succeed = true });
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> ChangeCIRelationType(Guid id, Guid? parentId, Guid? childId)
        {
            Guid? parentTypeId = null;
            if (parentId is not null)
            {
                parentTypeId = (await _apiContext.ConfigurationItems.GetAsync(parentId.Value))?.CITypeId;
            }
            Guid? childTypeId = null;
            if (childId is not null)
            {
                childTypeId = (await _apiContext.ConfigurationItems.GetAsync(childId.Value))?.CITypeId;
            }
            var formsResponse = await _apiContext.FormDefinition.GetCIRelationFormDefinition(new()
            {
                CIRelationTypeId = id,
                ChildCIId = childId,
                ChildCITypeId = childTypeId,
                ParentCIId = parentId,
                ParentCITypeId = parentTypeId,
            });
            var forms = formsResponse.Content;
            if (forms?.Any() != true) return NoContent();

            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await _apiContext.CachedDictionaryDefinitions.GetAllAsync());
            List<FormAttributeValueVM> attributes = new();
            int layoutorderIndex = 0;
            List<FormAttributeTabDto> allTabs = new();

            foreach (var form in forms)
            {
                var firstAttributes = await _apiContext.FormAttributeClient.WithChildren().GetAllForForm(form.Id);
                // Each form gets its own view model so its attributes are built and translated
                // before the offset is applied.
                var model = new CIRelationFormVM(firstAttributes, dictionaries, mapper);
                await model.Translate(translationService);

                model.Attributes.ForEach(a => a.LayoutOrderIndex += layoutorderIndex);
                layoutorderIndex = model.Attributes.OrderBy(x => x.LayoutOrderIndex).LastOrDefault()?.LayoutOrderIndex ?? layoutorderIndex;

                var attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();
                // Sends the current attribute values and asks the API which of this form's
                // attributes are visible.
                var attributesVisiblity = (await _apiContext.FormAttributeClient.GetAllVisibleAttributeForForm(form.Id, FormDefinitionType.CIRelation, null, null, null, attributeDtos)).Content;
                // Only attributes whose Attribute.Id appears among the visible form attributes are
                // kept.
                model.Attributes.RemoveAll(a => !attributesVisiblity.VisibleFormAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));


                attributes.AddRange(model.Attributes);

                var tabs = await _apiContext.FormAttributeTabClient.GetAllForForm(form.Id);
                allTabs.AddRange(tabs);
            }

            // The attributes and tabs collected from all forms are placed in one view model and
            // rendered through the shared tabbed form partial.
            var vm = new CIRelationFormVM() { Tabs = mapper.Map<List<FormAttributeTabVM>>(allTabs), Attributes = attributes };

            string viewHtml = await this.RenderViewAsync(@"../Partial/Forms/FormViewWithTabs", vm, true);
            return Json(new { succeed = true, html = viewHtml });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveCIRelation)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // Only 204 No Content from the API counts as success; any other status becomes 400 Bad
            // Request.
            var result = await _apiContext.CIRelations.RemoveAsync(id);
            if (result != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
        [AuthorizePolice(PermissionCode.PossibilityToDisableCIRelation)]
        public async Task<IActionResult> Disable(Guid id)
        {
            // Disabling counts as successful only when the API answers 201 Created. The action
            // then returns 204 No Content, and any other status gives 400 Bad Request.
            var result = await _apiContext.CIRelations.DisableCIRelation(id);
            if (result != System.Net.HttpStatusCode.Created)
            {
                return BadRequest();
            }

            return NoContent();
        }

        /// <summary>
        /// Request body for GetAccessPermissionsActionCategoryId. ActionType 0 picks the granting
        /// category, 1 the updating category and 2 the revoking category; any other value finds no
        /// category.
        /// </summary>
        public class PermissionsActionParams
        {
            public Guid[] RelationIds { get; set; }
            public int ActionType { get; set; }
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        public async Task<IActionResult> GetAccessPermissionsActionCategoryId([FromBody] PermissionsActionParams _params)
        {
            CIRelationDto? relation = null;

            if (_params.RelationIds.Count() > 0)
            {
                // Only the first relation id is used, and only when the array is non-empty.
                relation = await _apiContext.CIRelations.GetAsync(_params.RelationIds.First());
            }
            Guid? ciType = null;
            if (relation != null)
            {
                ciType = await _apiContext.ConfigurationItems.GetConfigurationItemTypeSystemCode(relation.ChildCI.Id);
            }

            // All issue categories are fetched, and the first one with the matching system code is
            // used.
            var issueCategories = await _apiContext.IssueCategories.GetAllAsync();
            IssueCategoryDto? category = null;
            if (_params.ActionType == 0)
            {
                category = issueCategories.Where(x => x.SystemCategoryCode == SystemCategoryCode.GrantingAccessPermissions).FirstOrDefault();
            }
            else if (_params.ActionType == 1)
            {
                category = issueCategories.Where(x => x.SystemCategoryCode == SystemCategoryCode.UpdatingAccessPermissions).FirstOrDefault();
            }
            else if (_params.ActionType == 2)
            {
                category = issueCategories.Where(x => x.SystemCategoryCode == SystemCategoryCode.RevokingAccessPermissions).FirstOrDefault();
            }

            // The response holds the category id and its translated name; when no category
            // matches, JsonNotSucced is returned.
            if (category != null)
            {
                return Json(new { succeed = true, categoryId = category.Id, categoryName = category.NameTranslated });
            }
            return JsonNotSucced();
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public async Task<IActionResult> AttributesVisibility(CIRelationFormVM model, string changedField)
        {

            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await _apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // The reporter attribute's id is used if present; otherwise the signed-in user's id is
            // used.
            var firstAttributes = model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporter)?.IdValue;
            if (firstAttributes == null)
            {
                firstAttributes = User.GetId();
            }
            var firstAttributesPacksVisibility = (await _apiContext.Persons.GetAsync(firstAttributes.Value));

            if (model.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription))
            {
                var ciFirst = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription);
                // The description value is HTML-decoded, with null becoming an empty string,
                // before the attribute DTOs are built from the model below.
                ciFirst.StringValue = System.Web.HttpUtility.HtmlDecode(ciFirst.StringValue ?? "");
            }
            // checking for attitubes visibility
            var parentCiTypeId = model.ParentCIId is null ? null : (await _apiContext.ConfigurationItems.GetAsync(model.ParentCIId.Value))?.CITypeId;
            var childCiTypeId = model.ChildCIId is null ? null : (await _apiContext.ConfigurationItems.GetAsync(model.ChildCIId.Value))?.CITypeId;
            // RelationTypeId.Value throws an InvalidOperationException if the posted model has no
            // relation type.
            var formsResponse = await _apiContext.FormDefinition.GetCIRelationFormDefinition(new()
            {
                CIRelationTypeId = model.RelationTypeId.Value,
                ChildCIId = model.ChildCIId,
                ChildCITypeId = childCiTypeId,
                ParentCIId = model.ParentCIId,
                ParentCITypeId = parentCiTypeId,
            });
            var forms = formsResponse.Content;
            var attributeDtos = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

            var allAttribuitesVisibility = new FormAttributesVisibilityDto() { };
            int layoutorderIndex = 0;
            List<FormAttributeTabDto> allTabs = new();
            foreach (var form in forms)
            {
                // The posted attribute values are sent for each form so that the API's visibility
                // rules can react to them.
                var attributesVisiblity = (await _apiContext.FormAttributeClient.WithChildren().GetAllVisibleAttributeForForm(form.Id, FormDefinitionType.CIRelation, null, null, null, attributeDtos)).Content;
                var visibleIds = attributesVisiblity.VisibleFormAttributes.Where(x => x.Children?.Any() == true).Select(x => x.Attribute.Id).ToList();
                // The same running-offset stacking as in Edit is applied, here to the visible
                // attributes of each form.
                attributesVisiblity.VisibleFormAttributes.ForEach(a => a.LayoutOrderIndex += layoutorderIndex);
                layoutorderIndex = attributesVisiblity.VisibleFormAttributes.OrderBy(x => x.LayoutOrderIndex).LastOrDefault()?.LayoutOrderIndex ?? layoutorderIndex;
                allAttribuitesVisibility.VisibleFormAttributes.AddRange(attributesVisiblity.VisibleFormAttributes);
                allAttribuitesVisibility.VisibleSubAttributes.AddRange(attributesVisiblity.VisibleSubAttributes);


                var tabs = await _apiContext.FormAttributeTabClient.GetAllForForm(form.Id);
                allTabs.AddRange(tabs);
            }

            // The attribute set has changed when the counts differ or when any id appears on only
            // one side. For example, posted {A,B} and visible {A,C} have equal counts, but C is
            // missing from the post, so the form is rebuilt.
            if (
                attributeDtos.Count != allAttribuitesVisibility.VisibleFormAttributes.Count
                || allAttribuitesVisibility.VisibleFormAttributes.Any(va => !attributeDtos.Any(fa => fa.AttributeId == va.Attribute.Id))
                || attributeDtos.Any(a => !allAttribuitesVisibility.VisibleFormAttributes.Any(va => va.Attribute.Id == a.AttributeId))
                )
            {

                // The attributes are rebuilt from the visibility result, renumbered, given tabs,
                // translated and rendered again.
                model.UpdateAttributes(allAttribuitesVisibility, dictionaries, mapper);
                NormalizeLayoutOrderIndexes(model.Attributes);
                model.Tabs = mapper.Map<List<FormAttributeTabVM>>(allTabs);
                await model.Translate(translationService);
                string viewHtml = await this.RenderViewAsync(@"../Partial/Forms/FormViewWithTabs", model, true);
                return Json(new { succeed = true, html = viewHtml });
            }
            // With an unchanged attribute set but an invalid ModelState, the form is rendered
            // again with tabs so the errors show.
            if (!ModelState.IsValid)
            {
                model.Tabs = mapper.Map<List<FormAttributeTabVM>>(allTabs);
                string viewHtml = await this.RenderViewAsync(@"../Partial/Forms/FormViewWithTabs", model, true);
                return Json(new { succeed = true, html = viewHtml });
            }
            // succeed false here means the client's current form needs no replacement.
            return Json(new { succeed = false });

        }

        /// <summary>
        /// Renumbers indexes to 0..n-1 in ascending order of the old values, changing the objects
        /// in place while leaving the list order unchanged. For example, 3,7,7,12 becomes 0,1,2,3.
        /// OrderBy is stable, so tied items keep their list order, and an empty list is left
        /// untouched.
        /// </summary>
        private static void NormalizeLayoutOrderIndexes(List<FormAttributeValueVM> attributes)
        {
            var attributesOrdered = attributes.OrderBy(x => x.LayoutOrderIndex).ToList();
            for (int i = 0; i < attributesOrdered.Count; i++)
            {
                attributesOrdered[i].LayoutOrderIndex = i;
            }
        }
    }
}
