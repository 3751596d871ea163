/*
 * Prepares the types-and-views panel. It decides from the query string whether the types tab is
 * selected. When views are enabled and a grid key is given, it also fetches the user's
 * non-predefined saved views for that key, sorted by name.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel.Infrastructure;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel
{
    public class TypeViewsPanelViewComponent : ViewComponent
    {
        private readonly ApiContext _api;
        private readonly IStringLocalizer<SharedResource> _shared;

        public TypeViewsPanelViewComponent(ApiContext api, IStringLocalizer<SharedResource> shared)
        {
            _api = api;
            _shared = shared;
        }

        public async Task<IViewComponentResult> InvokeAsync(TypeViewsPanelViewComponentOptions options)
        {
            var queryString = Request.Query;
            // The tab is selected if the raw query contains selectedCiTypeId= in any letter case,
            // or if neither selectedCiTypeId nor viewDefinitionId is present. So
            // ?viewDefinitionId=5 on its own yields false.
            var ciTypeSelected = (Request.QueryString.Value?.ToLower().Contains("selectedcitypeid=") == true) ||
                (queryString.ContainsKey("selectedCiTypeId") == false && queryString.ContainsKey("viewDefinitionId") == false);

            IEnumerable views = null;

            if (options.ShowViewsTab && options.GridKey != null)
            {
                var list = (await _api.UserUIViewDefinitions.GetByKeyAsync(options.GridKey)).Where(x => !x.IsPredefined).OrderBy(x => x.Name).ToList();

                // A view named Default, ignoring surrounding spaces, is shown with the localized
                // Default text.
                list.ForEach(r => r.Name = r.Name.Trim() == "Default" ? _shared["Default"] : r.Name);

                views = list;
            }

            var typesTabSelected = options.TypesTabSelected ?? ciTypeSelected;
            var vm = new TypeViewsPanelVM(options, typesTabSelected, views);
            return View(vm);
        }
    }
}
