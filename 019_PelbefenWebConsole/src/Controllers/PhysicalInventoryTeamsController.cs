/*
 * Shows the physical inventory teams grid: Index builds an empty grid model, initializes it
 * through the base controller, then renders it with the optional saved view definition.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers;

public class PhysicalInventoryTeamsController : BaseHorizonController
{
    private TranslationService translationService;

    public PhysicalInventoryTeamsController(ApiContext apiContext,
        NotificationService notificationService, TranslationService translationService, IMapper mapper) : base(apiContext,
        notificationService, mapper)
    {
        this.translationService = translationService;
    }

    public async Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        var grid = new PhysicalInventoryTeamGridVM();
        // Runs before GridResult so that the grid handed over for rendering is already
        // initialized.
        await InitializedGridReport(grid);
        return await GridResult(grid, viewDefinitionId);
    }
}
