/*
 * Takes the MSI installation dialog's posted form and forwards the file and install options for
 * one agent to the API client. It returns the API content as JSON, or 400 with the API's messages.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Services;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AgentMsiInstallationController : BaseHorizonController
    {
        public AgentMsiInstallationController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper) { }

        /// <summary>
        /// Receives the MSI installation dialog's form; its properties go on as "name=value" lines.
        /// </summary>
        [HttpPost]
        public virtual async Task<ActionResult> Install(MsiInstallationVM model)
        {
            // A missing file is rejected before any API call is made.
            if (model.File == null)
            {
                return BadRequest("MSI file is required");
            }
            // Two properties, INSTALLDIR set to C:\App and ALLUSERS set to 1, become
            // "INSTALLDIR=C:\App\nALLUSERS=1". An empty list becomes an empty string.
            var result = await apiContext.AgentMsiInstallation.Install(model.AgentId, model.File, model.SilentMode, model.NoRestart, model.VerboseLogging,
                model.Timeout, string.Join("\n", model.Properties.Select(x => $"{x.Key}={x.Value}")));
            if (result.IsSuccess)
            {
                return Json(result.Content);
            }
            return BadRequest(result.Metadata?.GetMessagesFormatted() ?? "MSI installation failed");
        }
    }
}
