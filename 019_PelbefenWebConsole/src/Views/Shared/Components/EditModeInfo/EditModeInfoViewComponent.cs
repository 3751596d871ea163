/*
 * Renders the component's default view, passing the flag through ViewBag.Enabled rather than as a
 * model.
 */
using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.Console.Views.Shared.Components.EditModeInfo
{
    public class EditModeInfoViewComponent : ViewComponent
    {
        public EditModeInfoViewComponent()
        {
        }

        public IViewComponentResult Invoke(bool enabled)
        {
            ViewBag.Enabled = enabled;
            return View();
        }
    }
}
