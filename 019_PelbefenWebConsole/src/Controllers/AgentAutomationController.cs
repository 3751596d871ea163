/*
 * Serves the landing page for agent automation. The controller passes the API context,
 * notification service and mapper straight to its base class, and keeps only a localizer of its
 * own so the navigation view model can build localized labels for the signed-in user.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory;
using Pelbefen.Web.Console.Services;
using System;

namespace Pelbefen.Web.Console.Controllers
{
    public class AgentAutomationController : BaseHorizonController
    {
        private readonly IStringLocalizer<AgentAutomationController> localizer;

        public AgentAutomationController(
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper,
            IStringLocalizer<AgentAutomationController> localizer)
            : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
        }

        public IActionResult Index()
        {
            // A fresh navigation model is built on each request from the localizer and the current
            // user.
            return View(new AgentAutomationNavigationVM(localizer, this.User));
        }
    }
}
