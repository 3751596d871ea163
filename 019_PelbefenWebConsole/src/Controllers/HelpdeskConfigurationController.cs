/*
 * Renders the helpdesk configuration page only for users holding any helpdesk configuration
 * permission.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Helpers;

namespace Pelbefen.Web.Console.Controllers
{
	public class HelpdeskConfigurationController : Controller
	{
		public IActionResult Index()
		{
			if (!User.HasAnyHelpdeskConfigurationPermission())
				return Forbid();

			return View();
		}
	}
}
