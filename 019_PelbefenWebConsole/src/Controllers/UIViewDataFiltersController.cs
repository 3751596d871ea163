using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.Console.Controllers
{

    // this controller expects callbacks from Ajax requests and will eventually return a partial view
    // thus no authorization is needed (as the parent handles that)
    public class UIViewDataFiltersController : Controller
    {
        /// <summary>
        /// formatName is accepted but unused; the view is resolved by action name.
        /// </summary>
        public IActionResult FilterPartial(string formatName)
        {
            return PartialView();
        }
    }
}
