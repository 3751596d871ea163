/*
 * Renders this component's default view with the given HorizonEditor as its model, unchanged.
 */
using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor
{
    public class HorizonEditorViewComponent : ViewComponent
    {
        public HorizonEditorViewComponent()
        {
        }

        public IViewComponentResult Invoke(HorizonEditor editor)
        {
            return View(editor);
        }
    }
}
