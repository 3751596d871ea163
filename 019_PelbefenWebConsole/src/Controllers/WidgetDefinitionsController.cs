/*
 * Serves the console's widget-definition screens through WidgetDefinitionClient on ApiContext:
 * grid and list data, create and edit forms, removal, and the parameter sub-form for each widget
 * type. The GET Create and Edit actions build a WidgetDefinitionVM and get a parameters model from
 * WidgetParametersVM.CreateForWidget by widget type. For issue-detail panels they swap in a model
 * specific to the panel type, and ParametersPartial repeats that choice when the form's type
 * changes. The POST actions call Initialize again, copy the shortcut image id back, and serialize
 * Parameters to JSON in a command. They answer with JSON that carries a success flag, plus the
 * re-rendered form html on failure.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Services;
using System.Net;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;
using System.Text.Encodings.Web;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.DTO.Common;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Each action is guarded by a permission attribute, AuthorizePolice or MarkedAsSecured, except
    /// AllForList.
    /// </summary>
    public class WidgetDefinitionsController : BaseHorizonController
    {
        private readonly ApiContext _apiContext;
        private readonly TranslationService translationService;
        /// <summary>
        /// Used only by AllNavigationButtonTypes.
        /// </summary>
        private IStringLocalizer<WidgetNavigationButtonParametersVM> _localizer;
        /// <summary>
        /// Passed to every Initialize call and used for the "cannot be edited" message.
        /// </summary>
        private readonly IStringLocalizer<WidgetDefinitionsController> controllerLocalizer;
        /// <summary>
        /// Used only to initialize the asset panel parameters in GET Edit.
        /// </summary>
        private IStringLocalizer<AssetVM> _assetLocalizer;
        /// <summary>
        /// Used only to initialize the related-issues panel parameters in GET Edit.
        /// </summary>
        private IStringLocalizer<IssueVM> _issueLocalizer;
        private IStringLocalizer<SharedResource> _sharedlocalizer;


        public WidgetDefinitionsController(ApiContext apiContext, NotificationService notificationService, TranslationService translationService, IStringLocalizer<WidgetNavigationButtonParametersVM> localizer, IStringLocalizer<WidgetDefinitionsController> controllerLocalizer, IStringLocalizer<AssetVM> assetLocalizer, IStringLocalizer<IssueVM> issueLocalizer, IStringLocalizer<SharedResource> sharedlocalizer, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            _apiContext = apiContext;
            this.translationService = translationService;
            _localizer = localizer;
            this.controllerLocalizer = controllerLocalizer;
            _assetLocalizer = assetLocalizer;
            _issueLocalizer = issueLocalizer;
            _sharedlocalizer = sharedlocalizer;
        }


        [AuthorizePolice(PermissionCode.AccessToPreviewWidgetDefinitionList)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Hands a fresh grid model and the optional saved view id to the shared GridResult.
            return await GridResult(new WidgetDefinitionsGridVM(), viewDefinitionId);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewWidgetDefinitionList)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, MHModule? module = null, Guid? systemTypeCode = null, string? widgetType = null, Guid? dashboarId = null)
        {
            // The raw HttpRequest goes to the client, not the bound DataSourceRequest. The
            // dashboarId argument is forwarded as excludeDashboardId.
            var pagedResponse = await _apiContext.WidgetDefinitionClient.GetAllAsync(Request, module: module, systemTypeCode: systemTypeCode, excludeDashboardId: dashboarId, widgetType: widgetType);
            var result = pagedResponse.ToDataSourceResult(w =>
            {
                // Each row is mapped and then initialized with the controller localizer, so the
                // grid gets localized display values.
                var dto = mapper.Map<WidgetDefinitionVM>(w);
                dto.Initialize(this.controllerLocalizer);
                return dto;
            });
            return Json(result);
        }

        public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request, MHModule? module = null, Guid? systemTypeCode = null, string? widgetType = null, Guid? dashboarId = null)
        {
            var pagedResponse = await _apiContext.WidgetDefinitionClient.GetAllForListAsync(module: module, systemTypeCode: systemTypeCode, excludeDashboardId: dashboarId, widgetType: widgetType);
            var result = pagedResponse.ToDataSourceResult(w =>
            {
                // Rows become the lighter WidgetDefinitionListVM instead of the full mapped view
                // model.
                return new WidgetDefinitionListVM(w, this.controllerLocalizer);
            });
            return Json(result);
        }


        [AuthorizePolice(PermissionCode.PossibilityToEditWidgetDefinition)]
        public async Task<ActionResult> Edit(Guid widgetId)
        {

            var localizationSettings = await translationService.GetLocalizationSettings();
            var dto = await _apiContext.WidgetDefinitionClient.GetAsync(widgetId);
            var model = mapper.Map<WidgetDefinitionVM>(dto);
            model.Initialize(this.controllerLocalizer);
            // Title may be null. When present, entries are added for user languages that have no
            // translation yet.
            model.Title?.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            try
            {
                // CreateForWidget throws ArgumentException for types with no parameters model.
                // That becomes a user notification and a 400 carrying the same localized text.
                model.Parameters = WidgetParametersVM.CreateForWidget(dto.Type);
            }
            catch (ArgumentException)
            {
                await this.Notify(this.controllerLocalizer["This type of widget cannot be edited"], ResultMessageLevel.Error);
                return this.BadRequest(this.controllerLocalizer["This type of widget cannot be edited"].Value);
            }
            // Copies the stored parameter values from the DTO into the freshly created model for
            // this type.
            WidgetParametersVM.AssignParametrs(model.Parameters, dto.Parameters);
            if(model.Parameters is WidgetClientShortcutsParametersVM shp)
            {
                // The upload control resolves the stored resource id. Its ImageId is then copied
                // back so the form posts the id the control actually holds.
                // GetDralaDexId().Value throws if the user has no such id.
                shp.BackgroundImage = new ImageUploadVM(shp.BackgroundImageResourceId, "IssueCategories", User.GetDralaDexId().Value, ImageContainerSize.Small);
                shp.BackgroundImageResourceId = shp.BackgroundImage.ImageId;
            }
            else if(model.Parameters is WidgetIssueDetailsPanelParametersVM idpp)
            {
                // The panel models are built again from the raw dto.Parameters, not from idpp. If
                // no panel type matches, the generic idpp model stays in place.
                if(idpp.PanelType == IssuePanelType.IssueAccessPermissions)
                {
                    model.Parameters = new WidgetIssueAccessPermisssionListParametersVM(dto.Parameters);
                }
                else if(idpp.PanelType == IssuePanelType.InvolvedSupportParties)
                {
                    model.Parameters = new WidgetIssuePersonsBlockViewParametersVM(dto.Parameters);
                }
                else if(idpp.PanelType == IssuePanelType.BasicInformation)
                {
                    model.Parameters = new WidgetIssueBlockViewParametersVM(dto.Parameters);
                }
                else if(idpp.PanelType == IssuePanelType.IssueProcessingProgress)
                {
                    model.Parameters = new WidgetIssueWorkflowStagesViewParametersVM(dto.Parameters);
                }
                else if(idpp.PanelType == IssuePanelType.IssueAssets)
                {
                    // The asset and related-issue panels alone need an async Initialize that calls
                    // the API and uses their own localizers.
                    model.Parameters = await new WidgetAssetsMiniBlockListViewParametersVM(dto.Parameters).Initialize(_assetLocalizer, _sharedlocalizer, _apiContext, mapper);
                }
                else if(idpp.PanelType == IssuePanelType.RelatedIssues)
                {
                    model.Parameters = await new WidgetRelatedIssuesMiniBlockListViewParametersVM(dto.Parameters).Initialize(_issueLocalizer, _sharedlocalizer, _apiContext, mapper);
                }
                else if (idpp.PanelType == IssuePanelType.OpinionAssessmentOnChange)
                {
                    model.Parameters = new OpinionAssessmentOnChangeViewParamsVM(dto.Parameters);
                }
            }
            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditWidgetDefinition)]
        public async Task<IActionResult> Edit(WidgetDefinitionVM model)
        {
            // Runs before validation so a re-rendered invalid form still has its option lists.
            model.Initialize(this.controllerLocalizer);
            if (!this.ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("Edit", model, true);
                return Json(new
                {
                    success = false,
                    html
                });
            }

            if(model.Parameters is WidgetClientShortcutsParametersVM shp)
            {
                // The upload control's current ImageId becomes the resource id that is serialized
                // with the parameters.
                shp.BackgroundImageResourceId = shp.BackgroundImage.ImageId;
            }
            try
            {
                // Parameters are stored as a Newtonsoft JSON string of the concrete parameters
                // model.
                var command = new UpdateWidgetDefinitionCommand
                {
                    Id = model.Id,
                    TitleId = model.TitleId,
                    Title = mapper.Map<Pelbefen.Web.DTO.Settings.Translation.TranslationDto>(model.Title),
                    Type = model.Type,
                    Parameters = JsonConvert.SerializeObject(model.Parameters)
                };
                await _apiContext.WidgetDefinitionClient.UpdateAsync(command, model.Id);
            }
            catch (Exception ex)
            {
                // Any client exception message becomes a model-level error shown in the
                // re-rendered form.
                ModelState.AddModelError("", ex.Message);

                var html = await this.RenderViewAsync("Edit", model, true);
                return Json(new
                {
                    success = false,
                    html
                });
            }

            return Json(new
            {
                success = true,
            });

        }

        [AuthorizePolice(PermissionCode.PossibilityToAddWidgetDefinition)]
        public async Task<ActionResult> Create()
        {

            var localizationSettings = await translationService.GetLocalizationSettings();

            // The new model is seeded with the user's available languages for the title
            // translations.
            var model = new WidgetDefinitionVM(localizationSettings.UserAvalaibleLanguages);
            model.Initialize(this.controllerLocalizer);
            // The first entry of AvalaibleWidgetTypes is the default type, and First() throws if
            // that list is empty. The parameters model then matches that default.
            model.Type = model.AvalaibleWidgetTypes.First().Value;
            model.Parameters = WidgetParametersVM.CreateForWidget(model.Type);
            return PartialView("Create", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddWidgetDefinition)]
        public async Task<IActionResult> Create(WidgetDefinitionVM model)
        {
            // Initialized again, as in POST Edit, so a failed form renders with its lists.
            model.Initialize(this.controllerLocalizer);
            if (!this.ModelState.IsValid)
            {
                var html = await this.RenderViewAsync("Create", model, true);
                return Json(new
                {
                    success = false,
                    html
                });
            }

            try
            {
                // This sits inside the try, so an exception while copying the image id is reported
                // in the form rather than escaping.
                if(model.Parameters is WidgetClientShortcutsParametersVM shp)
                {
                    shp.BackgroundImageResourceId = shp.BackgroundImage.ImageId;
                }
                var command = new CreateWidgetDefinitionCommand
                {
                    TitleId = model.TitleId,
                    Title = mapper.Map<Pelbefen.Web.DTO.Settings.Translation.TranslationDto>(model.Title),
                    Type = model.Type,
                    Parameters = JsonConvert.SerializeObject(model.Parameters)
                };
                var entry = await _apiContext.WidgetDefinitionClient.CreateAsync(command);

                // The new id is returned so the calling page can refer to the created definition.
                return Json(new
                {
                    success = true,
                    id = entry.Content.Id
                });
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);

                var html = await this.RenderViewAsync("Create", model, true);
                return Json(new
                {
                    success = false,
                    html
                });
            }
        }


        [AuthorizePolice(PermissionCode.PossibilityToRemoveWidgetDefinition)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await _apiContext.WidgetDefinitionClient.RemoveAsync(id);
            // Any status other than 204 from the API is turned into a plain 400 with no body.
            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }


        [HttpGet]
        [MarkedAsSecured("Part of widget form")]
        public async Task<IActionResult> ParametersPartial(string widgetType, IssuePanelType panelType)
        {

            // The prefix makes the partial's inputs post as Parameters.*, so they bind to
            // WidgetDefinitionVM.Parameters in the outer form.
            ViewData.TemplateInfo.HtmlFieldPrefix = $"Parameters";
            try
            {
                // Unknown widget types throw ArgumentException and get the empty definition view
                // instead.
                var parameters = WidgetParametersVM.CreateForWidget(widgetType);
                if (parameters is WidgetClientShortcutsParametersVM shp)
                {
                    // The resource id here is the new model's default, so the upload control
                    // starts from that value.
                    shp.BackgroundImage = new ImageUploadVM(shp.BackgroundImageResourceId, "IssueCategories", User.GetDralaDexId().Value, ImageContainerSize.Small);
                }
                else if (parameters is WidgetIssueDetailsPanelParametersVM p)
                {
                    if(panelType == IssuePanelType.IssueAccessPermissions)
                    {
                        parameters = new WidgetIssueAccessPermisssionListParametersVM();
                    }
                    else if(panelType == IssuePanelType.InvolvedSupportParties)
                    {
                        parameters = new WidgetIssuePersonsBlockViewParametersVM();
                    }
                    else if (panelType == IssuePanelType.BasicInformation)
                    {
                        parameters = new WidgetIssueBlockViewParametersVM();
                    }
                    else if(panelType == IssuePanelType.IssueProcessingProgress)
                    {
                        parameters = new WidgetIssueWorkflowStagesViewParametersVM();
                    }
                    else if(panelType == IssuePanelType.IssueAssets)
                    {
                        parameters = new WidgetAssetsMiniBlockListViewParametersVM();
                    }
                    else if (panelType == IssuePanelType.RelatedIssues)
                    {
                        parameters = new WidgetRelatedIssuesMiniBlockListViewParametersVM();
                    }
                    else if (panelType == IssuePanelType.OpinionAssessmentOnChange)
                    {
                        parameters = new OpinionAssessmentOnChangeViewParamsVM();
                    }
                    // The panel keeps the type chosen, which the models' own defaults name otherwise.
                    ((WidgetIssueDetailsPanelParametersVM)parameters).PanelType = panelType;
                }
                // The view path is built from widgetType. For example, a widgetType of "Foo"
                // renders ~/Views/Partial/WidgetDefinitions/FooDefinitionView.cshtml.
                return PartialView($"~/Views/Partial/WidgetDefinitions/{widgetType}DefinitionView.cshtml", parameters);
            }
            catch (ArgumentException)
            {
                // The fallback view gets an empty parameters model, so the form still renders.
                return PartialView($"~/Views/Partial/WidgetDefinitions/EmptyDefinitionView.cshtml", new WidgetEmptyParametersVM());
            }
        }

        [MarkedAsSecured("Helper")]
        public async Task<JsonResult> AllNavigationButtonTypes([DataSourceRequest] DataSourceRequest request)
        {
            // Builds the localized button type list in memory, and ToDataSourceResult then applies
            // the grid's paging, sorting and filtering from the request.
            var list = SelectNavigationButtonTypeVM.GetAll(_localizer);
            return Json(list.ToDataSourceResult(request));
        }
    }
}
