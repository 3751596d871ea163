/*
 * Serves the console's Active Directory browsing actions: a list of domain controllers, a detail
 * page for one controller, a partial view for a single directory node, and JSON lists of a node's
 * children. Every action runs the same permission gate first, then fetches DTOs through the shared
 * API client and turns them into view models with the inherited mapper. A node is always addressed
 * by its string id together with the domainControllerId of the controller whose directory holds
 * it.
 */
namespace Pelbefen.Web.Console.Controllers;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.DataSource.ActiveDirectory;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.DomainController;

[Authorize]
public class ActiveDirectoriesController : BaseHorizonController
{
  /// <summary>
  /// The same ApiContext is also passed to the base constructor; this field keeps the reference
  /// that every action below uses for its API calls.
  /// </summary>
  ApiContext _apiContext;
  public ActiveDirectoriesController(ApiContext apiContext, NotificationService notifficationService, AutoMapper.IMapper mapper) : base(apiContext, notifficationService, mapper)
  {
    _apiContext = apiContext;
  }

  [MarkedAsSecured("This action is secured internally.")]
  public async Task<IActionResult> Index()
  {
    // The negated checks are joined with &&, so Forbid is returned only when the user lacks all
    // four permissions; holding any one of them is enough. Every action below repeats this same
    // gate.
    if (!User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.AccessToPreviewOrganizationOrganizationalStructureList)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditOrganizationalStructureItem)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveOrganizationalStructureItem)
      )
      return Forbid();

var dtos = await _apiContext.DomainControllers.GetAllAsync();
        var models = mapper.Map<List<Models.Settings.DataSourceDefinitions.DomainControllerVM>>(dtos);
        return View(models);

  }


  [MarkedAsSecured("This action is secured internally.")]
  public async Task<IActionResult> DirectoryDetails(Guid domainControllerId)
  {
            if (!User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.AccessToPreviewOrganizationOrganizationalStructureList)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditOrganizationalStructureItem)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveOrganizationalStructureItem)
      )
      return Forbid();
        // No null check is made on this DTO, unlike in NodeDetailsPartialView.
        var dto = await _apiContext.DomainControllers.GetAsync(domainControllerId);

      
        // This action hands its data to the view through ViewData rather than a model, so the view
        // must read both the mapped controller and its id from these keys.
        this.ViewData["DomainController"] = mapper.Map<Models.Settings.DataSourceDefinitions.DomainControllerVM>(dto);
        // The id stored here is the route value as passed in, not one read back from the fetched
        // DTO.
        this.ViewData["DomainControllerId"] = domainControllerId;
        
        return View();
  }

   [MarkedAsSecured("This action is secured internally.")]
         public async Task<IActionResult> NodeDetailsPartialView(string id, Guid domainControllerId)
         {
            if (!User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations)
              && !User.HasPermission(Pelbefen.Shared.PermissionCode.AccessToPreviewOrganizationOrganizationalStructureList)
              && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditOrganizationalStructureItem)
              && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveOrganizationalStructureItem)
              )
              return Forbid();
             DirectoryNodeDto directoryNodeDto = (await _apiContext.ActiveDirectory.GetAsync(id, domainControllerId));
            // A null node becomes a 404 before its Value can reach the view model's constructor.
            if(directoryNodeDto == null)
               return NotFound();
            // The node's Value is passed to DirectoryNodePageVM together with the mapper, and that
            // constructor builds the page model itself.
            var nodeDetailsVM = new DirectoryNodePageVM( directoryNodeDto.Value, mapper);
            return PartialView("NodeDetails", nodeDetailsVM);

         }



  [MarkedAsSecured("This action is secured internally.")]
  public async Task<IActionResult> Directories(string id, Guid domainControllerId, bool onlyOus = false)
  {
    if (!User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.AccessToPreviewOrganizationOrganizationalStructureList)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditOrganizationalStructureItem)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveOrganizationalStructureItem)
      )
      return Forbid();

    DirectoryNodeDto dto = await _apiContext.ActiveDirectory.GetDirecoryTreeAsync(id, domainControllerId);

   IEnumerable<DirectoryNodeDto> childs  = dto.Childs;
   // When onlyOus is true, only children whose CanHaveChilds is true are kept. For example, if a
   // node has three children and only one can contain others, the JSON holds that one entry.
   if(onlyOus)
    childs = childs.Where(c=>c.CanHaveChilds);
    var vms = mapper.Map<List<DirectoryNodeVM>>(childs);
    return Json(vms);
  }


  [MarkedAsSecured("This action is secured internally.")]
  public async Task<IActionResult> OrganizationalStructure(string id, Guid domainControllerId, bool onlyOus = false, bool skipChildren = false)
  {
    if (!User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.AccessToPreviewOrganizationOrganizationalStructureList)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditOrganizationalStructureItem)
      && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveOrganizationalStructureItem)
      )
      return Forbid();

    // The third argument is always true, while skipChildren is forwarded as the caller gave it.
    DirectoryNodeDto dto = await _apiContext.ActiveDirectory.GetOrganizationalStructure(id, domainControllerId, true, skipChildren);

    var vms = mapper.Map<List<DirectoryNodeVM>>(dto.Childs);
    // After mapping, each entry is forced to CanHaveChilds = true, so every node in this JSON
    // reports that it can have children, whatever value the mapping produced.
    foreach (var item in vms)
    {
      item.CanHaveChilds = true;
    }
    return Json(vms);
  }




}
