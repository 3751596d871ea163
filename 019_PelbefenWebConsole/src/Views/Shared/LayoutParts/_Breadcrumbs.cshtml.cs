/*
 * Page model for the breadcrumbs layout part; its GET handler does nothing.
 */
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Pelbefen.Web.Console.Views.Shared.LayoutParts
{
    public class _BreadcrumbsModel : PageModel
    {
        public void OnGet()
        {

        }
    }
}
