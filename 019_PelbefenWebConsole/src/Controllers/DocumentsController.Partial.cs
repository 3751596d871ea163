/*
 * Builds the documents grid as a partial view. It first checks that the user may manage or preview
 * documents, then sets up the grid model and loads the view definitions the user can pick from.
 * One definition is selected, and its data filters are passed to the grid's Ajax data source as
 * route data.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.Document;
using System;
using static System.Net.WebRequestMethods;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController : FileUploadController
    {
        public async Task<IActionResult> Partial(Guid? documentTypeId, Guid? viewCode = null, bool gridUnlocked = false, Guid? viewDefinitionId = null)
        {
            // Either permission is enough; a user with neither gets 401 Unauthorized before any
            // API call.
            if (!User.HasPermission(PermissionCode.FullAccessToManageDocument) && !User.HasPermission(PermissionCode.AccessToPreviewDocumentList))
                return Unauthorized();
            var vm = new DocumentsGridVM("GridDocuments");
            vm.DocumentTypeId = documentTypeId;
            vm.DocumentView = viewCode;
            vm.DetailsPageHref = "/Documents/Details";
            vm.RowClickDetails = false;
            vm.Unlocked = gridUnlocked;

            await vm.Initialize(apiContext, reportId: null, user: User, translationService: translationService);
            // A document type takes precedence. When it is set, viewDefinitionId only chooses
            // among that type's definitions and does not fetch a definition by itself.
            if (documentTypeId.HasValue)
            {
                var defaultDefinitions = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetByKeyAndDefaultCodeAsync(vm.Key, documentTypeId.Value, defaultTemplate: false);
                var userDefinitions = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetByKeyAndDefaultCodeAsync(vm.Key, documentTypeId.Value, defaultTemplate: true);
                // Both lists for the type, fetched with defaultTemplate false and true, are merged
                // into one pick list, with the false list first.
                defaultDefinitions.AddRange(userDefinitions);
                vm.AvalaibleViewDefinitions = defaultDefinitions.ConvertAll(UIViewDefinitionVM.FromDto);
                // Selection order is the requested id, else the first definition that is both
                // default and user, else the first in the list, else null. For example, with no id
                // and [A, B] where only B has IsDefault and IsUser, B is selected.
                vm.SelectViewDefinition(viewDefinitionId ?? defaultDefinitions.FirstOrDefault(x => x.IsDefault && x.IsUser)?.Id ?? defaultDefinitions.FirstOrDefault()?.Id);
            }
            else if (viewDefinitionId.HasValue)
            {
                var singleDefinition = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetAsync(viewDefinitionId.Value);
                // Related definitions are looked up by the single definition's DefaultCode, or
                // Guid.Empty when it has none. A null result becomes an empty list, so the
                // requested definition can still be appended.
                var userDefinitions = await apiContext.UserUIViewDefinitions.WithUIViewDataFilters().WithUIConfigurations().GetByKeyAndDefaultCodeAsync(vm.Key, singleDefinition.DefaultCode ?? Guid.Empty, defaultTemplate: true)
                    ?? new List<Web.DTO.Settings.UIViewDefinition.UIViewDefinitionDto>();
                userDefinitions.Add(singleDefinition);
                vm.AvalaibleViewDefinitions = userDefinitions.ConvertAll(UIViewDefinitionVM.FromDto);
                vm.SelectViewDefinition(viewDefinitionId ?? userDefinitions.FirstOrDefault(x => x.IsDefault && x.IsUser)?.Id ?? userDefinitions.FirstOrDefault()?.Id);
            }
            else
            {
                // With neither a type nor a definition id, choosing definitions is left to
                // InitializedGridReport.
                await InitializedGridReport(vm, viewDefinitionId);
            }

            // Only an Ajax data source gets the filters. TryAdd leaves an existing customFilters
            // entry untouched, the value is null when no definition is selected, and ToDictionary
            // throws if two filters share a key.
            if (vm.DataSource is AjaxGridDataSource gridDataSource)
            {
                // Add custom filter dictionary to the grid data source RouteData
                gridDataSource.RouteData.TryAdd(
                    "customFilters",
                    vm.SelectedViewDefinition?.DataFilters.ToDictionary(k => k.Key, v => v.GetFilterString())
                );
            }

            return PartialView("~/Views/Partial/Documents/GridPartial.cshtml", vm);
        }
    }
}
