/*
 * Serves the console's dashboard screens. It decides which dashboard a caller sees, lists and
 * relabels dashboards, and handles create, edit, remove and reset through the dashboard API
 * client. GetOrCreate branches on the caller. Anonymous portal users get the anonymous default.
 * Other non-agents get a ranked user dashboard, and a shared template is seeded when none exists.
 * Agents first receive personal copies of every agent template, then one of their own dashboards
 * is picked. Form actions come in GET/POST pairs: the GET returns a partial view, and the POST
 * answers with JSON holding success or the re-rendered form.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Helpers;
using Microsoft.Extensions.Localization;
using System;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.Dashboards.Queries;
using AutoMapper;
using Pelbefen.Web.Console.Models;
using System.Linq;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;
using Pelbefen.Web.DTO.Core.Dashboards;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using Newtonsoft.Json;
using Microsoft.Extensions.Options;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action answers with a partial view or JSON for client script. The apiContext and
    /// mapper used below come from the base class, which receives them through this constructor.
    /// </summary>
    public class DashboardsController : BaseHorizonController
    {
        private readonly TranslationService translationService;
        /// <summary>
        /// Only used to build the business-object picker in SelectBusinessObject.
        /// </summary>
        private readonly IStringLocalizer<DashboardsController> localizer;
        /// <summary>
        /// Translates the names of built-in dashboards in All.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public DashboardsController(
            ApiContext apiContext,
            NotificationService notificationService,
            TranslationService translationService,
            IMapper mapper,
            IStringLocalizer<DashboardsController> localizer,
            IStringLocalizer<SharedResource> sharedLocalizer) : base(apiContext, notificationService, mapper)
        {
            this.translationService = translationService;
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
        }

        /// <summary>
        /// Returns the chosen dashboard as JSON, or a JSON null when no candidate is found. id only
        /// takes effect on the agent path, where it selects an entry from the caller's list.
        /// </summary>
        [MarkedAsSecured("Only user eligible dashboards are loaded")]
        public async Task<ActionResult> GetOrCreate(Guid? id, MHModule? module, Guid? systemTypeCode = null, Guid? issueCategoryId = null)
        {
            DashboardDto dashboard = null;
            // Anonymous portal users never get a dashboard created. They see the first dashboard
            // carrying the anonymous default code, or null when there is none.
            if (User.IsAnonymousPortalUser())
            {
                var anonymousDashboards = (await apiContext.DashboardClient.WithWidgetsAndDefinitions().GetAllByDefaultCodeAsync(module, DashboardDefaultCode.HelpdeskAnonymousDefaultUser));

                dashboard = anonymousDashboards.FirstOrDefault();
            }
            else
            {
                // Non-agent path: candidates are user dashboards, including conditional groups and
                // issue categories so the ranking below can test them.
                if (!User.IsAgent())
                {
                    // Load Admin templates
                    var userDashboards = await apiContext.DashboardClient.WithDashboardUserConditionalGroups().WithIssueCategories().WithWidgetsAndDefinitions().GetAllUserDashboardAsync(module, systemTypeCode);
                    // OrderByDescending on a bool puts matches first, and LINQ ordering is stable.
                    // The ranking further down therefore keeps category matches ahead of otherwise
                    // equal dashboards.
                    if (issueCategoryId.HasValue)
                    {
                        userDashboards = userDashboards
                            .OrderByDescending(x => x.IssueCategories.Any(c => c.IssueCategoryId == issueCategoryId))
                            .ToList();
                    }

                    if (User.IsAnonymousPortalUser())
                    {
                        userDashboards = userDashboards.Where(x => x.DefaultCode == DashboardDefaultCode.HelpdeskAnonymousDefaultUser).ToList();
                    }
                    else
                    {
                        // Dashboards marked as the anonymous default are dropped, so a signed-in
                        // user never lands on one.
                        userDashboards = userDashboards.Where(x => x.DefaultCode != DashboardDefaultCode.HelpdeskAnonymousDefaultUser).ToList();
                    }

                    // Prepara dashboard if doesnt exist
                    if (!userDashboards.Any())
                    {
                        // The seeding source is looked up under the incident system type, except
                        // for document management, which uses the requested system type.
                        Guid? systemType = IssueTypeCode.Incident;
                        if (module == MHModule.DocumentManagement)
                        {
                            systemType = systemTypeCode;
                        }

                        // The first user dashboard of that type donates its layout. When there is
                        // none, the document-details agent default is used instead.
                        var adminTmpDash = (await apiContext.DashboardClient.WithDashboardUserConditionalGroups().WithWidgetsAndDefinitions().GetAllUserDashboardAsync(module, systemType)).FirstOrDefault();
                        if (adminTmpDash == null)
                        {
                            var defaulAdmintDashboards = await apiContext.DashboardClient.WithDashboardUserConditionalGroups().WithWidgetsAndDefinitions().GetAllAgentDashboardByDefaultCodeAsync(module, DashboardDefaultCode.DocumentDetailsDefaultAgent);
                            adminTmpDash = defaulAdmintDashboards.FirstOrDefault();
                        }

                        // The seeded template has no owner, is a user default, and copies only
                        // each widget's definition and position. Without any source it is created
                        // with no widgets. It is stored under the requested systemTypeCode, not
                        // the lookup type.
                        var command = new CreateDashboardCommand()
                        {
                            Name = "Default Client Template",
                            Description = "Default Client",
                            IsDefault = true,
                            IsAgent = false,
                            IsUser = true,
                            Widgets = adminTmpDash?.Widgets.Select(x => new DashboardWidgetDto()
                            {
                                DefinitionId = x.DefinitionId,
                                X = x.X,
                                Y = x.Y,
                                Width = x.Width,
                                Height = x.Height
                            }).ToList() ?? new List<DashboardWidgetDto>(),
                            Module = module,
                            SystemTypeCode = systemTypeCode,
                            UserIdentityId = null,
                        };
                        // The create response is not inspected, so the reload below decides
                        // whether a candidate now exists.
                        await apiContext.DashboardClient.CreateAsync(command);

                        // Reloaded so the new template is among the candidates. If it still yields
                        // nothing, the action returns null.
                        userDashboards = await apiContext.DashboardClient.WithDashboardUserConditionalGroups().WithWidgetsAndDefinitions().GetAllUserDashboardAsync(module, systemTypeCode);
                    }


                    // Order by Issue Category, User Conditional Group and IsDefault
                    dashboard = userDashboards
                            .OrderByDescending(x => x.IssueCategories != null && x.IssueCategories.Any())
                            .ThenByDescending(x => x.UserConditionalGroups != null && x.UserConditionalGroups.Any())
                            .ThenByDescending(x => x.IsDefault)
                            .FirstOrDefault();

                    // Filter By Issue Category
                    if (issueCategoryId.HasValue)
                    {
                        // An exact category match overrides the ranking. For example, if category
                        // A is requested, the first dashboard linked to A wins even over a default
                        // dashboard with conditional groups.
                        var dashboardByCategory = userDashboards.FirstOrDefault(x => x.IssueCategories != null && x.IssueCategories.Any(c => c.IssueCategoryId == issueCategoryId.Value));
                        if (dashboardByCategory != null)
                        {
                            dashboard = dashboardByCategory;
                        }
                    }
                }
                else
                {
                    // dashboards holds the caller's list, and agentDashboards holds the templates
                    // that personal copies are made from.
                    var dashboards = await apiContext.DashboardClient.WithWidgetsAndDefinitions().WithIssueCategories().GetAllMineAsync(module, systemTypeCode);
                    var agentDashboards = await apiContext.DashboardClient.WithWidgetsAndDefinitions().WithIssueCategories().GetAllAgentDashboardAsync(module, systemTypeCode);
                    if (!agentDashboards.Any())
                    {
                        // With no template for the requested type, incident-type templates are
                        // used. This query does not request issue categories.
                        agentDashboards = await apiContext.DashboardClient.WithWidgetsAndDefinitions().GetAllAgentDashboardAsync(module, systemTypeCode: IssueTypeCode.Incident);
                    }

                    // When document management still has no template, the document-details default
                    // agent dashboard becomes the template list. It is also saved as an ownerless
                    // default template for the requested system type.
                    if (!agentDashboards.Any() && module == MHModule.DocumentManagement)
                    {
                        agentDashboards = await apiContext.DashboardClient.WithWidgetsAndDefinitions().GetAllAgentDashboardByDefaultCodeAsync(module, DashboardDefaultCode.DocumentDetailsDefaultAgent);

                        var agentDashboard = agentDashboards.FirstOrDefault();
                        if (agentDashboard != null)
                        {
                            var command = new CreateDashboardCommand()
                            {
                                Name = agentDashboard.Name.Trim(),
                                Description = agentDashboard.Description,
                                UserIdentityId = null,
                                IsAgent = agentDashboard.IsAgent,
                                IsDefault = true,
                                Module = agentDashboard.Module,
                                SystemTypeCode = systemTypeCode,
                                IssueCategoriesIds = agentDashboard.IssueCategories?.Select(x => x.IssueCategoryId).ToList(),
                                Widgets = agentDashboard.Widgets.Select(x => new DashboardWidgetDto()
                                {
                                    DefinitionId = x.DefinitionId,
                                    X = x.X,
                                    Y = x.Y,
                                    Width = x.Width,
                                    Height = x.Height
                                }).ToList(),
                            };
                            await apiContext.DashboardClient.CreateAsync(command);
                        }
                    }

                    // A template is copied only when the caller has no dashboard with the same
                    // owner and DefaultCode, so repeat calls create nothing new. For a template
                    // without a DefaultCode, any of the caller's dashboards without a code counts
                    // as its copy.
                    var callerIdentity = User.GetIdentityId();
                    foreach (var template in agentDashboards)
                    {
                        if (!dashboards.Any(x => x.UserIdentityId == callerIdentity && x.DefaultCode == template.DefaultCode))
                        {
                            // Names are cleaned for the personal copy. For example, "Default Agent
                            // Template" loses "Template" and then "Agent", giving "Default  ",
                            // which trims to "Default". That is the name All later translates. The
                            // system type falls back to the template's own when none was
                            // requested.
                            var command = new CreateDashboardCommand()
                            {
                                Name = template.Name.Replace("Template", "").Replace("Agent", "").Trim(),
                                Description = template.Description,
                                UserIdentityId = User.GetIdentityId(),
                                IsAgent = template.IsAgent,
                                IsDefault = template.IsDefault,
                                Module = template.Module,
                                SystemTypeCode = systemTypeCode ?? template.SystemTypeCode,
                                DefaultCode = template.DefaultCode,
                                IssueCategoriesIds = template.IssueCategories?.Select(x => x.IssueCategoryId).ToList(),
                                Widgets = template.Widgets.Select(x => new DashboardWidgetDto()
                                {
                                    DefinitionId = x.DefinitionId,
                                    X = x.X,
                                    Y = x.Y,
                                    Width = x.Width,
                                    Height = x.Height
                                }).ToList(),
                            };
                            await apiContext.DashboardClient.CreateAsync(command);
                        }
                    }

                    // Reloaded after the copies. OrderBy on a bool puts dashboards without
                    // categories first (false before true), so the last fallback prefers an
                    // uncategorized one.
                    dashboards = await apiContext.DashboardClient.WithWidgetsAndDefinitions().WithIssueCategories().GetAllMineAsync(module, systemTypeCode);
                    dashboards = dashboards.OrderBy(x => x.IssueCategories != null && x.IssueCategories.Any()).ToList();

                    // An explicit id wins only when it appears in the list just loaded.
                    dashboard = dashboards.FirstOrDefault(c => c.Id == id);
                    // Fallback order: the caller's default dashboard for the category, then any of
                    // theirs for the category, then their default without categories, then any of
                    // theirs without categories.
                    if (dashboard == null && issueCategoryId.HasValue)
                    {
                        dashboard = dashboards.FirstOrDefault(x => x.UserIdentityId == User.GetIdentityId() && x.IssueCategories.Any(c => c.IssueCategoryId == issueCategoryId) && x.IsDefault);
                    }

                    if (dashboard == null && issueCategoryId.HasValue)
                    {
                        dashboard = dashboards.FirstOrDefault(x => x.UserIdentityId == User.GetIdentityId() && x.IssueCategories.Any(c => c.IssueCategoryId == issueCategoryId));
                    }

                    if (dashboard == null)
                    {
                        dashboard = dashboards.FirstOrDefault(c => c.UserIdentityId == User.GetIdentityId() && c.IsDefault && !c.IssueCategories.Any());
                    }

                    if (dashboard == null)
                    {
                        dashboard = dashboards.FirstOrDefault(c => c.UserIdentityId == User.GetIdentityId() && !c.IssueCategories.Any());
                    }

                    if (dashboard == null)
                    {
                        // Last resort, which ignores ownership and yields null for an empty list.
                        dashboard = dashboards.FirstOrDefault();
                    }
                }
            }


            // A null dashboard is sent as the JSON literal null.
            return Json(dashboard);
        }


        /// <summary>
        /// Returns the caller's dashboards as one JSON array after mapping. The Kendo request is
        /// bound, but the array is returned as is.
        /// </summary>
        [MarkedAsSecured("Only user eligible dashboards are loaded")]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, MHModule? module, Guid? systemTypeCode = null)
        {
            var mappedModels = mapper.Map<List<DashboardDto>>(await apiContext.DashboardClient.GetAllMineAsync(module, systemTypeCode));

            mappedModels.ForEach(r =>
            {
                // Only dashboards with a DefaultCode are relabelled, so a user-named dashboard
                // keeps its text even if it matches one of the names below.
                if (!r.DefaultCode.HasValue)
                {
                    return;
                }

                // Exact, case-sensitive match on the stored names. "Default" is the name
                // GetOrCreate gives to copies of the default agent template. Any other name passes
                // through unchanged.
                r.Name = r.Name switch
                {
                    "Anonymous dasboard" => sharedLocalizer["Anonymous panel"],
                    "Default Client Template" => sharedLocalizer["Default client template"],
                    "Default Agent Template" => sharedLocalizer["Default agent template"],
                    "Default" => sharedLocalizer["Default"],
                    _ => r.Name,
                };
            });


            return Json(mappedModels);
        }

        /// <summary>
        /// Returns the widgets of the first agent dashboard flagged as default, or JSON null when
        /// there is none.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        [AuthorizePolice(isAgent: true)]
        public async Task<JsonResult> GetDefaultAgentDashboardWidgets(MHModule? module, Guid? systemTypeCode = null)
        {
            var dashboards = await apiContext.DashboardClient.WithWidgetsAndDefinitions().GetAllAgentDashboardAsync(module, systemTypeCode);
            var dashboard = dashboards.FirstOrDefault(x => x.IsDefault);


            return Json(dashboard?.Widgets);
        }

        /// <summary>
        /// CanBeTemplate lets the form offer the template option only to holders of
        /// FullAccessToManage. The POST checks the permission again.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public ActionResult Create(MHModule module, Guid? systemTypeCode)
        {
            var model = new DashboardVM()
            {
                Module = module,
                SystemTypeCode = systemTypeCode,
                CanBeTemplate = User.HasPermission(PermissionCode.FullAccessToManage)
            };


            return PartialView("Create", model);
        }

        /// <summary>
        /// Answers success true, or success false with the re-rendered form in errorLoadingCreate
        /// so the client can swap the dialog content.
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> Create(DashboardVM model)
        {
            if (!ModelState.IsValid)
            {
                var errorResponse = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, errorLoadingCreate = errorResponse });
            }

            try
            {
                // By default the new dashboard belongs to the caller.
                var command = new CreateDashboardCommand()
                {
                    Name = model.Name,
                    Description = model.Description,
                    IsDefault = model.IsDefault,
                    Module = model.Module,
                    SystemTypeCode = model.SystemTypeCode,
                    UserConditionalGroupIds = model.UserConditionalGroupIds,
                    IssueCategoriesIds = model.IssueCategoriesIds,
                    UserIdentityId = User.GetIdentityId(),
                };


                // A template has no owner and serves either agents or users, never both. Without
                // the permission the request is forbidden before anything is sent to the API.
                if (model.IsTemplate)
                {
                    if (!User.HasPermission(PermissionCode.FullAccessToManage))
                    {
                        return this.Forbid();
                    }

                    command.UserIdentityId = null;
                    command.IsUser = !model.IsAgent;
                    command.IsAgent = model.IsAgent;
                }

                // API field errors are copied into ModelState. A failed response that adds no
                // errors still gets a general error holding the status code, so the form is shown
                // again instead of reporting success.
                var response = await apiContext.DashboardClient.CreateAsync(command);
                response.ApplyModelErrorsAsync(ModelState);
                if (!response.IsSuccess && ModelState.IsValid)
                {
                    ModelState.AddModelError("", response.StatusCode.ToString());
                }
                if (!ModelState.IsValid)
                {
                    var errorResponse = await this.RenderViewAsync("Create", model, true);
                    return Json(new { success = false, errorLoadingCreate = errorResponse });
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown as a form-level error with its message.
                ModelState.AddModelError("", ex.Message);
                var errorResponse = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, errorLoadingCreate = errorResponse });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Loads the dashboard with its groups and categories to prefill the edit form. A dashboard
        /// without an owner counts as a template, and only such a dashboard may stay one.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> Edit(Guid? id)
        {
            var res = await apiContext.DashboardClient.WithDashboardUserConditionalGroups().WithIssueCategories().GetAsync(id.Value);

            var model = new DashboardVM()
            {
                Id = res.Id,
                UserIdentityId = res.UserIdentityId,
                Name = res.Name,
                Description = res.Description,
                IsEdit = true,
                IsDefault = res.IsDefault,
                Module = res.Module,
                SystemTypeCode = res.SystemTypeCode,
                IsAgent = res.IsAgent,
                IsUser = res.IsUser,
                UserConditionalGroupIds = res.UserConditionalGroups.Select(x => x.UserConditionalGroupId).ToList(),
                IssueCategoriesIds = res.IssueCategories.Select(x => x.IssueCategoryId).ToList(),
                CanBeTemplate = !res.UserIdentityId.HasValue
            };

            if (!res.UserIdentityId.HasValue)
            {
                model.IsTemplate = true;
            }

            return PartialView("Edit", model);
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> Edit(DashboardVM model)
        {
            // IsEdit is not posted back reliably, so it is set again to keep the re-rendered form
            // in edit mode.
            model.IsEdit = true;
            if (!ModelState.IsValid)
            {
                var errorResponse = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, errorLoadingCreate = errorResponse });
            }

            try
            {
                // Holders of FullAccessToManage keep the owner sent with the form. Anyone else
                // becomes the owner of the updated dashboard. IsUser is always the opposite of
                // IsAgent.
                var command = new UpdateDashboardCommand()
                {
                    Id = model.Id,
                    Name = model.Name,
                    Description = model.Description,
                    UserIdentityId = User.HasPermission(PermissionCode.FullAccessToManage) ? model.UserIdentityId : User.GetIdentityId(),
                    IsDefault = model.IsDefault,
                    Module = model.Module,
                    UserConditionalGroupIds = model.UserConditionalGroupIds,
                    IssueCategoriesIds = model.IssueCategoriesIds,
                    IsAgent = model.IsAgent,
                    IsUser = !model.IsAgent,
                };

                // Saving as a template needs FullAccessToManage and clears the owner.
                if (model.IsTemplate)
                {
                    if (!User.HasPermission(PermissionCode.FullAccessToManage))
                    {
                        return this.Forbid();
                    }

                    command.UserIdentityId = null;
                }

                // Only an exception sends the form back; the update response itself is not read.
                await apiContext.DashboardClient.UpdateAsync(command, model.Id);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var errorResponse = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, errorLoadingCreate = errorResponse });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Opens the widget picker for a dashboard, carrying module and system type so the choices
        /// can be narrowed.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public ActionResult CreateWidget(MHModule? module = null, Guid? systemTypeCode = null, Guid? dashboardId = null)
        {

            var model = new SelectDashboardWidgetVM()
            {
                Module = module,
                SystemTypeCode = systemTypeCode,
                DashboardId = dashboardId
            };

            return PartialView("CreateWidget", model);
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> CreateWidget(SelectDashboardWidgetVM model)
        {

            if (!ModelState.IsValid)
            {
                var errorResponse = await this.RenderViewAsync("CreateWidget", model, true);
                return Json(new { success = false, errorLoadingCreate = errorResponse });
            }

            // Nothing is stored here. The definition is loaded only to size the new widget, and
            // the JSON lets client script place it on the layout.
            var definition = await apiContext.WidgetDefinitionClient.GetAsync(model.DefinitionId);
            var widget = new DashboardWidgetVM() { DefinitionId = model.DefinitionId };
            // Parameters are parsed only for issue-details panels, whose panel type picks the
            // size. Sizes are width and height: a counter is 2 by 2, and a service-desk panel is
            // 12 by 6. An issue panel with no panel type falls to the 2 by 2 default.
            var issuePanelType = definition.Type == WidgetType.IssueDetailsPanel
                ? JsonConvert.DeserializeObject<WidgetIssueDetailsPanelParameters>(definition.Parameters).PanelType
                : (IssuePanelType?)null;
            (widget.Width, widget.Height) = definition.Type switch
            {
                WidgetType.Announcement => (4, 4),
                WidgetType.Counter => (2, 2),
                WidgetType.ServicedeskNavigationPanel => (12, 6),
                WidgetType.IssueCategoryQuickAccessNavigationPanel => (12, 3),
                WidgetType.AssetManagementNavigationPanel => (12, 6),
                WidgetType.MobileDeviceNavigationPanel => (12, 6),
                WidgetType.IssueDetailsPanel when issuePanelType.HasValue => WidgetType.GetDefaultDimmensions(issuePanelType.Value),
                _ => (2, 2)
            };

            // Title and Parameters travel with the widget so the client can render it without
            // another request.
            return Json(new { success = true, widget, definition.Title, definition.Parameters });
        }

        /// <summary>
        /// config is the whole dashboard, widgets included, as JSON shaped like
        /// UpdateDashboardCommand.
        /// </summary>
        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> SaveConfig(string config)
        {
            var data = JsonConvert.DeserializeObject<UpdateDashboardCommand>(config);

            // Definitions are cleared so the update sends only each widget's DefinitionId and
            // position.
            foreach (var w in data.Widgets)
            {
                w.Definition = null;
            }

            var res = await apiContext.DashboardClient.UpdateAsync(data, data.Id);
            // Errors reach the user through notifications and ModelState, and the JSON reply is
            // the same either way.
            await ApplyModelErrorsAndNotiffyUserAsync(res);

            return JsonSucced();
        }

        /// <summary>
        /// The view is chosen by the definition's type name, so each widget type needs a matching
        /// "{Type}View.cshtml" under Views/Partial/Dashboards.
        /// </summary>
        [HttpGet]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> WidgetPartial(Guid widgetDefinitionId, bool editable = false)
        {
            var definition = await apiContext.WidgetDefinitionClient.GetAsync(widgetDefinitionId);
            // Data is fetched by definition id, so widgets sharing a definition get the same data.
            var data = await apiContext.DashboardClient.GetWidgetData(widgetDefinitionId);

            // The data stays serialized and is handed to the view as a string.
            var widget = new WidgetVM
            {
                Definition = mapper.Map<Pelbefen.Web.Console.Models.Core.WidgetDefinition.WidgetDefinitionVM>(definition),
                DataSerialized = data.Data,
                Editable = editable
            };

            return PartialView($"~/Views/Partial/Dashboards/{definition.Type}View.cshtml", widget);
        }

        /// <summary>
        /// A null response or 204 No Content counts as success. Any other status is reported to the
        /// client and answered with 400.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> Remove(Guid id)
        {
            var res = await apiContext.DashboardClient.RemoveAsync(id);
            if (res != null && res.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                await NotiffyClientAsync(res, true);
                return this.BadRequest();
            }

            return this.NoContent();
        }

        /// <summary>
        /// Only HTTP 200 from the API counts as success. Any other status becomes 400 without a
        /// notification.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToManage)]
        public async Task<IActionResult> ResetDashboardForAll(Guid id)
        {
            var res = await apiContext.DashboardClient.ResetDashboardForAll(id);
            if (res != System.Net.HttpStatusCode.OK)
            {
                return this.BadRequest();
            }

            return JsonSucced();
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> SelectBusinessObject(MHModule? module)
        {
            // The picker's options are built from the module and this controller's localizer.
            var model = new SelectBusinessObjectVM(module, this.localizer);
            return this.PartialView("SelectBusinessObject", model);
        }

        [HttpPost]
        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> SelectBusinessObject(SelectBusinessObjectVM model)
        {
            // Echoes the bound choice back for client script; nothing is stored.
            return Json(new
            {
                success = true,
                BusinessObject = model.BusinessObject
            });
        }
    }
}
