/*
 * Serves the helpdesk form-definition screens by extending FormDefinitionsController: list, clone
 * and preview actions forward to the base class, and the rest call the API through apiContext and
 * return views, partials or JSON. Details builds one nesting level of a form's layout, normalising
 * tabs and order indexes before mapping to view models. The Create and Edit posts turn the view
 * model into a command, send it to HelpdeskFormDefinitionClient, and either return JsonSucced or
 * re-render the partial with the API's errors copied into ModelState. Forms flagged Default cannot
 * be opened for editing or removed.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Kendo.Mvc.UI;
using Newtonsoft.Json;
using Kendo.Mvc.Extensions;
using Kendo.Mvc;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Net;
using Pelbefen.Web.Console.Helpers;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueFormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Queries;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    public class HelpdeskFormDefinitionsController : FormDefinitionsController
    {
        /// <summary>
        /// Passed to the grid view model in Index.
        /// </summary>
        private IStringLocalizer<HelpdeskFormDefinitionsController> _localizer;
        public HelpdeskFormDefinitionsController(
            ApiContext apiContext,
            NotificationService notificationService,
            IStringLocalizer<HelpdeskFormDefinitionsController> localizer,
            IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
        }


        /// <summary>
        /// Overridden only to attach this attribute; the result is whatever the base All returns
        /// for the module and business-object filters.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? module, int? businessObject)
        {
            return await base.All(request, module, businessObject);
        }

        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public virtual async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // The grid view model is built with this controller's localizer, and GridResult
            // renders it for the optional saved view definition.
            IActionResult viewResult = await GridResult(new HelpdeskFormDefinitionGridVM(_localizer), viewDefinitionId);
            return viewResult;
        }


        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AllWorkflowForms([DataSourceRequest] DataSourceRequest request)
        {
            // Passes the current HTTP request to the API client, then wraps each returned DTO in a
            // FormDefinitionVM.
            var formsList = await apiContext.FormDefinition.GetAllForkflowFormsAsync(Request);
            var formVMs = new List<FormDefinitionVM>();
            formsList.ForEach(x => formVMs.Add(new FormDefinitionVM(x)));
            // Kendo's ToDataSourceResult applies the grid's paging, sorting and filtering to the
            // in-memory list.
            return Json(formVMs.ToDataSourceResult(request));
        }


        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public override async Task<IActionResult> Details(Guid id, Guid? parentFormAttributeId = null)
        {
            // Shows the attributes whose ParentId equals parentFormAttributeId, so a null id gives
            // the top level and an attribute id gives that attribute's children.
            var allAttr = await apiContext.FormAttributeClient.GetAllAttributesAsync(id);
            // Tabs are fetched only for the top level; nested levels get an empty list, so the tab
            // assignment below is skipped for them.
            var allTabs = parentFormAttributeId == null ? await apiContext.FormAttributeTabClient.GetAllForForm(id) : [];

            var currentLevelAttributes = allAttr.Where(x => x.ParentId == parentFormAttributeId).ToList();
            // Any top-level attribute without a tab is placed on the first tab returned, so each
            // attribute shows on some tab when tabs exist.
            if(allTabs.Any()) 
                foreach (var attr in currentLevelAttributes)
                    if (attr.FormAttributeTabId == null)
                        attr.FormAttributeTabId = allTabs.FirstOrDefault().Id;

            // Closes gaps in LayoutOrderIndex so the indexes run contiguously from 0; an empty
            // level gives a max of 0 and the loop only checks index 0.
            int maxOrderIndex = currentLevelAttributes.Select(x => x.LayoutOrderIndex).DefaultIfEmpty(0).Max();
            // When index i is missing, everything above it shifts down one and i is checked again,
            // e.g. {0, 2, 3} becomes {0, 1, 2}; duplicate indexes stay duplicates and negative
            // indexes are not touched.
            for (int i = 0; i <= maxOrderIndex;)
            {
                if (!currentLevelAttributes.Any(x => x.LayoutOrderIndex == i))
                {
                    var greaterAttrs = currentLevelAttributes.Where(x => x.LayoutOrderIndex > i);
                    foreach (var attr in greaterAttrs)
                        attr.LayoutOrderIndex--;
                    maxOrderIndex--;
                    continue;
                }
                i++;
            }

            // At the top level no attribute Id matches a null parent id, so parent is null and
            // ParentFormAttributeName stays null.
            var parent = allAttr.FirstOrDefault(x => x.Id == parentFormAttributeId);

            // The DTOs changed above are mapped here, so the view sees the adjusted tab ids and
            // order indexes.
            var model = new FormDetailsVM
            {
                ParentFormAttributeId = parentFormAttributeId,
                ParentFormAttributeName = parent?.Label,
                Form = mapper.Map<FormDefinitionVM>(await apiContext.FormDefinition.GetAsync(id)),
                Tabs = mapper.Map<List<FormAttributeTabVM>>(allTabs),
                Attributes = mapper.Map<List<FormAttributeVM>>(currentLevelAttributes),
                ConditionGrid = await InitializedGridReport(new FormDefinitionConditionGridVM(id))
            };

            return View(model);
        }



        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public IActionResult Create()
        {
            return PartialView(new IssueFormDefinitionVM());
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public async Task<IActionResult> Create(IssueFormDefinitionVM model)
        {
            // Validation errors are returned in the JSON partial without calling the API.
            if (!ModelState.IsValid)
                return await JsonNotSucceedCreatePartial(model);

            try
            {
                CreateIssueFormDefinitionCommand command = model.GetCreateIssueFormDefinitionCommand();
                ApiResponse<IssueFormDefinitionDto> rsp = await apiContext.HelpdeskFormDefinitionClient.CreateIssueFormDefinitionAsync(command);
                // Only HTTP 201 Created counts as success; any other status copies the API's
                // errors into ModelState.
                if (rsp.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(rsp);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception e)
            {
                // An exception's message is shown as a model-level error in the re-rendered
                // partial.
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            return JsonSucced();
        }


        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public async Task<ActionResult> Edit(Guid id)
        {
            var form = (await apiContext.FormDefinition.GetAsync(id));
            // A default form returns 204 No Content in place of the edit partial.
            if (form.Default) return NoContent();
            var model = new IssueFormDefinitionVM(form);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public async Task<IActionResult> Edit(IssueFormDefinitionVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedEditPartial(model);

            try
            {
                UpdateIssueFormDefinitionCommand command = model.GetUpdateIssueFormDefinitionCommand();
                var rsp = await apiContext.HelpdeskFormDefinitionClient.UpdateIssueFormDefinitionAsync(command);
                // Unlike Create, this checks IsSuccess, not one status code.
                if (!rsp.IsSuccess)
                {
                    ApplyModelErrors(rsp);
                    // If the response carried no field errors, the status code becomes a general
                    // error, so a failed update always shows a reason.
                    if (ModelState.IsValid)
                    {
                        ModelState.AddModelError("", rsp.StatusCode.ToString());
                    }
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return JsonSucced();
        }


        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var form = (await apiContext.FormDefinition.GetAsync(id));
            // Default forms are refused before the API is called.
            if (form.Default) return BadRequest();
            var rsp = await apiContext.HelpdeskFormDefinitionClient.RemoveIssueFormDefinition(id);
            // This client call returns a bare status code; anything other than 204 No Content
            // becomes 400 Bad Request.
            if (rsp != HttpStatusCode.NoContent) return BadRequest();
            return NoContent();
        }

        /// <summary>
        /// Overridden only to require the helpdesk form-definition permission; cloning itself is
        /// done by the base class.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public override async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
        {
            return await base.Clone(objectType, id);
        }

        /// <summary>
        /// Overridden only to require the same permission; all arguments pass unchanged to the base
        /// Preview.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToHelpdeskFormDefinitions)]
        public override async Task<IActionResult> Preview(Guid parentId, Guid? parentAttributeId, List<FormAttributeVM> attributes, int? attributeAlignmentType, string returnUri, [FromServices] TranslationService translationService, bool? tabsAvailable = false)
        {
            return await base.Preview(parentId, parentAttributeId, attributes, attributeAlignmentType, returnUri, translationService, tabsAvailable);
        }
    }
}
