/*
 * Passes the filter's Key to the view as ViewBag.FilterName and renders the default view with the
 * filter as its model.
 */
using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter
{
    public class HorizonFilterViewComponent : ViewComponent
    {
        public HorizonFilterViewComponent() { }

        public IViewComponentResult Invoke(IFilter filter)
        {
            ViewBag.FilterName = filter.Key;

            return View(filter);
        }
    }
}
