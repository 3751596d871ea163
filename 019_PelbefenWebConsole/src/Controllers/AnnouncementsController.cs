/*
 * Serves the console's announcement screens: a Kendo grid, a widget feed, per-user confirmation
 * prompts, create and edit dialogs, a details page listing who has confirmed, and removal. Each
 * action sends the storage work to AnnouncementClient or Persons on the inherited apiContext and
 * maps the results to view models with the inherited mapper. The list, widget, confirmation and
 * edit paths HTML-decode announcement content before it reaches a grid or view. A failed save
 * decodes the content entries again before the form is re-rendered. The Create and Edit POSTs keep
 * local validation errors and errors returned by the API in the same ModelState, and report either
 * as JSON.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.Announcement;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Controllers
{
    public class AnnouncementsController : BaseHorizonController
    {
        /// <summary>
        /// Passed to AnnouncementVM.Initialize by Create and Edit, both on first render and on each
        /// POST, so the view model gets localized text from this controller's resources.
        /// </summary>
        private readonly IStringLocalizer<AnnouncementsController> localizer;
        /// <summary>
        /// Supplies LocalizationConfigurationDto, whose UserAvalaibleLanguages decide which
        /// translation entries a new or edited announcement offers.
        /// </summary>
        private readonly TranslationService translationService;

        /// <summary>
        /// apiContext, the notification service and the mapper go to the base class, and the
        /// actions reach them there as apiContext and mapper.
        /// </summary>
        public AnnouncementsController(ApiContext apiContext, IStringLocalizer<AnnouncementsController> localizer, NotificationService notifficationService, TranslationService translationService, AutoMapper.IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewAnnouncementList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId) => GridResult(new AnnouncementGridVM(), viewDefinitionId);

        [AuthorizePolice(PermissionCode.AccessToPreviewAnnouncementList)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Fetches every announcement at once. ToDataSourceResult then does the Kendo
            // filtering, sorting and paging in memory on the mapped list.
            var result = await apiContext.AnnouncementClient.GetAllAsync();
            var models = mapper.Map<List<AnnouncementVM>>(result);

            models.ForEach(x =>
            {
                // Decoding happens after mapping and before ToDataSourceResult, so Kendo filters
                // on the decoded text rather than on entities such as &amp;.
                x.ContentTranslated = System.Web.HttpUtility.HtmlDecode(x.ContentTranslated);
            });

            return Json(models.ToDataSourceResult(request));
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> GetForWidget([DataSourceRequest] DataSourceRequest request, Guid widgetDefinitionId)
        {
            // Same shape as All, but the API returns only the announcements tied to the given
            // widget definition.
            var result = await apiContext.AnnouncementClient.GetListForWidget(widgetDefinitionId);
            var models = mapper.Map<List<AnnouncementVM>>(result);

            models.ForEach(x =>
            {
                x.ContentTranslated = System.Web.HttpUtility.HtmlDecode(x.ContentTranslated);
            });

            return Json(models.ToDataSourceResult(request));
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> HasPendingConfirmations()
        {
            var announcements = await apiContext.AnnouncementClient.GetAnnouncementRequiringConfirmationForUser();

            // The client sends only a yes/no flag, true when the current user's list of
            // announcements needing confirmation has at least one item.
            return Json(new { hasPendingConfirmations = announcements.Any() });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> HasPendingConfirmation(Guid announcementId)
        {
            // Checks one announcement for one user, identified by the id taken from the signed-in
            // User's claims through GetId.
            var hasPendingConfirmation = await apiContext.AnnouncementClient.HasPendingConfirmation(announcementId, User.GetId());

            return Json(new { Result = hasPendingConfirmation });
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Confirmations()
        {
            LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();
            var announcements = await apiContext.AnnouncementClient.GetAnnouncementRequiringConfirmationForUser();
            var models = mapper.Map<List<AnnouncementVM>>(announcements);

            models.ForEach(x =>
            {
                x.ContentTranslated = System.Web.HttpUtility.HtmlDecode(x.ContentTranslated);
            });
            // An empty list returns 204 No Content, not a partial with nothing in it. Decoding
            // runs before this check, but it has nothing to do on an empty list.
            if (models.Count == 0)
            {
                return NoContent();
            }
            var vm = new AnnouncementConfirmationsVM();
            vm.Announcements = models;

            return PartialView(vm);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Confirmation(Guid announcementId)
        {
            LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();
            var announcement = await apiContext.AnnouncementClient.GetAsync(announcementId);
            var model = mapper.Map<AnnouncementVM>(announcement);
            // Here decoding goes through AnnouncementVM.Decode instead of decoding
            // ContentTranslated inline as Confirmations does.
            model.Decode();

            var vm = new AnnouncementConfirmationsVM();
            // The single announcement is wrapped in a one-element list so it can use the same
            // AnnouncementConfirmationsVM and view shape as Confirmations.
            vm.Announcements = [model];

            return PartialView(vm);
        }

        [HttpGet]
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<IActionResult> Confirm(Guid? announcementId)
        {
            var result = await apiContext.AnnouncementClient.ConfirmAnnouncement(new ConfirmAnnouncementCommand()
            {
                AnnouncementId = announcementId!.Value,
            });

            // Only the command result's IsSuccess flag picks the JSON outcome. No error details
            // are passed back to the client.
            if (!result.IsSuccess)
            {
                return JsonNotSucced();
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToAddAnnouncement)]
        public async Task<IActionResult> Create()
        {
            LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();

            // Starts a blank announcement whose translation slots follow the languages available
            // to the user.
            var result = new AnnouncementVM(localizationSettings.UserAvalaibleLanguages);
            result.Initialize(localizer);

            return PartialView(result);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddAnnouncement)]
        public async Task<IActionResult> Create(AnnouncementVM model)
        {
            // Initialize and UpdateModelBasedOnVisibility run before ModelState is checked, so an
            // invalid form is re-rendered with the same initialized model that a valid one would
            // send.
            model.Initialize(localizer);
            model.UpdateModelBasedOnVisibility();

            if (!this.ModelState.IsValid)
            {
                // Content entries are decoded before the partial is rendered again, so the editor
                // shows the text as typed and not as HTML entities.
                foreach (TranslationInlineEntryVM item in model.Content.Entries)
                {
                    item.Text = System.Web.HttpUtility.HtmlDecode(item.Text);
                }
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // ApplyModelErrors merges the API result into ModelState. The second IsValid check
                // then sends server-side rejections down the same decode-and-re-render path as
                // local validation failures.
                var result = await apiContext.AnnouncementClient.CreateAsync(mapper.Map<CreateAnnouncementCommand>(model));

                ApplyModelErrors(result);

                // This path, like the one in Edit, decodes again before rendering, because the
                // content was encoded for the command.
                if (!this.ModelState.IsValid)
                {
                    foreach (TranslationInlineEntryVM item in model.Content.Entries)
                    {
                        item.Text = System.Web.HttpUtility.HtmlDecode(item.Text);
                    }
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // The exception message goes in under the empty key, so it appears as a
                // model-level error and not against any single field.
                this.ModelState.AddModelError("", ex.Message);

                foreach (TranslationInlineEntryVM item in model.Content.Entries)
                {
                    item.Text = System.Web.HttpUtility.HtmlDecode(item.Text);
                }
                return await JsonNotSucceedCreatePartial(model);
            }

            return JsonSucced();
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditAnnouncement)]
        public async Task<IActionResult> Edit(Guid id)
        {
            LocalizationConfigurationDto localizationSettings = await translationService.GetLocalizationSettings();
            // The three With* calls ask for the linked conditional groups, user groups and
            // organizational structures, which the id lists below are built from.
            var result = await apiContext.AnnouncementClient.WithAnnouncementOrganizationalStructures().WithAnnouncementUserConditionalGroups().WithAnnouncementUserGroups().GetAsync(id);
            var model = mapper.Map<AnnouncementVM>(result);
            model.Initialize(localizer);
            // A stored announcement may have no Title or Content. A fresh TranslationInlineVM is
            // created first, and AddMissingTranslations then adds a slot for each available
            // language not already present.
            model.Title ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Title.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            model.Content ??= new TranslationInlineVM(localizationSettings.UserAvalaibleLanguages);
            model.Content.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            // GetValueOrDefault turns a null link id into default(Guid) and keeps it in the list,
            // whereas Details drops null ids with HasValue filters.
            model.UserConditionalGroupIds = result.AnnouncementUserConditionalGroups.ConvertAll(x => x.UserConditionalGroupId.GetValueOrDefault());
            model.UserGroupIds = result.AnnouncementUserGroups.ConvertAll(x => x.UserGroupId.GetValueOrDefault());
            model.OrganizationalStructureIds = result.AnnouncementOrganizationalStructures.ConvertAll(x => x.OrganizationalStructureId.GetValueOrDefault());

            // Only Content entries are decoded. Title entries are passed to the view as mapped.
            model.Content.HtmlDecodeEntries();

            // Run last, after the three id lists are filled in, so the visibility setting can be
            // worked out from them.
            model.DetectVisibility();

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditAnnouncement)]
        public async Task<IActionResult> Edit(AnnouncementVM model)
        {
            model.Initialize(localizer);
            model.UpdateModelBasedOnVisibility();

            if (!this.ModelState.IsValid)
            {
                foreach (TranslationInlineEntryVM item in model.Content.Entries)
                {
                    item.Text = System.Web.HttpUtility.HtmlDecode(item.Text);
                }
                // Unlike Create, Edit renders the "Edit" view itself and returns { result = false,
                // PartialView } so the dialog can swap in the form with its errors.
                string partial = await this.RenderViewAsync("Edit", model, true);
                return Json(new { result = false, PartialView = partial });
            }

            try
            {
                var command = mapper.Map<UpdateAnnouncementCommand>(model);
                // The id is sent separately from the mapped command, taken from model.Id as posted
                // by the form.
                var result = await apiContext.AnnouncementClient.UpdateAsync(command, model.Id);

                ApplyModelErrors(result);

                if (!this.ModelState.IsValid)
                {
                    foreach (TranslationInlineEntryVM item in model.Content.Entries)
                    {
                        item.Text = System.Web.HttpUtility.HtmlDecode(item.Text);
                    }
                    string partial = await this.RenderViewAsync("Edit", model, true);
                    return Json(new { result = false, PartialView = partial });
                }
            }
            catch (Exception ex)
            {
                this.ModelState.AddModelError("", ex.Message);

                foreach (TranslationInlineEntryVM item in model.Content.Entries)
                {
                    item.Text = System.Web.HttpUtility.HtmlDecode(item.Text);
                }
                string partial = await this.RenderViewAsync("Edit", model, true);
                return Json(new { result = false, PartialView = partial });
            }

            // On success only { result = true } is returned. Create returns JsonSucced instead.
            return Json(new { result = true });
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewAnnouncementList)]
        public async Task<IActionResult> Details(Guid id)
        {
            var annoncement = await apiContext.AnnouncementClient.WithConfirmations().WithAnnouncementUserConditionalGroups().WithAnnouncementOrganizationalStructures().WithAnnouncementUserGroups().GetAsync(id);

            // Null conditional-group ids are filtered out before the members are looked up.
            var conditionalGroupsIds = annoncement.AnnouncementUserConditionalGroups.Where(x => x.UserConditionalGroupId.HasValue).Select(x => x.UserConditionalGroupId!.Value).ToList();

            List<AnnouncementUserConfirmationVM> userConfirmations = new List<AnnouncementUserConfirmationVM>();
            // The audience comes from the first kind of target present, in this order: conditional
            // groups, user groups, organizational structures, then all persons. For example, an
            // announcement with both conditional groups and user groups lists only the members of
            // the conditional groups.
            if (conditionalGroupsIds.Any())
            {
                var membersFromConditionalGroup = await apiContext.Persons.GetAllUserConditionalGroupsMembers(conditionalGroupsIds);
                userConfirmations = membersFromConditionalGroup.Select(groupMember => new AnnouncementUserConfirmationVM()
                {
                    Person = mapper.Map<PersonVM>(groupMember),
                    HasConfirmed = annoncement.Confirmations.Any(x => x.UserId == groupMember.Id)
                }).ToList();
            }
            else if (annoncement.AnnouncementUserGroups?.Any() == true)
            {
                var userGroupIds = annoncement.AnnouncementUserGroups.Where(x => x.UserGroupId.HasValue).Select(x => x.UserGroupId!.Value).ToList();
                // Makes one API call per user group and appends its members group by group.
                // Members are not merged across groups.
                foreach (var userGroupId in userGroupIds)
                {
                    var membersFromUserGroup = await apiContext.Persons.GetAllUserGroupMembers(userGroupId);
                    userConfirmations.AddRange(membersFromUserGroup.Select(groupMember => new AnnouncementUserConfirmationVM()
                    {
                        Person = mapper.Map<PersonVM>(groupMember),
                        HasConfirmed = annoncement.Confirmations.Any(x => x.UserId == groupMember.Id)
                    }).ToList());
                }
            }
            else if (annoncement.AnnouncementOrganizationalStructures?.Any() == true)
            {
                var structureIds = annoncement.AnnouncementOrganizationalStructures.Where(x => x.OrganizationalStructureId.HasValue).Select(x => x.OrganizationalStructureId!.Value).ToList();
                var membersFromUserGroup = await apiContext.Persons.GetAllForOrganizationalStructures(structureIds);
                userConfirmations.AddRange(membersFromUserGroup.Select(groupMember => new AnnouncementUserConfirmationVM()
                {
                    Person = mapper.Map<PersonVM>(groupMember),
                    HasConfirmed = annoncement.Confirmations.Any(x => x.UserId == groupMember.Id)
                }).ToList());
            }
            else
            {
                // With no targeting at all, every person is listed as the expected audience.
                var users = await apiContext.Persons.GetAllAsync();

                userConfirmations = users.Select(groupMember => new AnnouncementUserConfirmationVM()
                {
                    Person = mapper.Map<PersonVM>(groupMember),
                    HasConfirmed = annoncement.Confirmations.Any(x => x.UserId == groupMember.Id)
                }).ToList();
            }

            var detailsVM = new AnnouncementDetailsVM()
            {
                Announcement = mapper.Map<AnnouncementVM>(annoncement),
                UserConfirmations = userConfirmations,
            };

            return View(detailsVM);
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveAnnouncement)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.AnnouncementClient.RemoveAsync(id);

            // The client's result is cast to HttpStatusCode. Only 204 No Content counts as
            // removed, and any other status gives 400 Bad Request.
            if ((HttpStatusCode)result != HttpStatusCode.NoContent)
            {
                return this.BadRequest();
            }

            return this.NoContent();
        }
    }
}
