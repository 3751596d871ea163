/*
 * Reads and saves the agent identification field setting, which the API holds as one
 * semicolon-separated string and the form shows as separate flags. NonController keeps MVC from
 * routing requests to it.
 */
#nullable disable
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Releases;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.Agent;
using Pelbefen.Web.Console.Models.AgentsInventory;
using Pelbefen.Web.Console.Services;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

[NonController]
public class AgentsInventoryConfigurationController : BaseHorizonController
{
    public AgentsInventoryConfigurationController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
    }

    public async Task<IActionResult> Index()
    {
        // A stored value such as "X;Y" splits into two entries, each setting its matching flag on
        // the form.
        var pipes = (await apiContext.Configuration.GetAgentIdentificationFields()).Split(";");
        var form = new AgentInventoryConfigurationVM();
        form.SetInitialIdentificationFlags(pipes);

        return View(form);
    }

    [HttpPost]
    public async Task<IActionResult> SaveConfig(AgentInventoryConfigurationVM form)
    {
        var identificationfields = form.GetAgentIdentificationFieldsFromFlags();
        
        // Joined with the same separator that Index splits on; the redirect then reloads the form
        // from the saved value.
        await apiContext.Configuration.UpdateAgentIdentificationFields(string.Join(";",identificationfields));

        return RedirectToAction("Index");
    }
}
