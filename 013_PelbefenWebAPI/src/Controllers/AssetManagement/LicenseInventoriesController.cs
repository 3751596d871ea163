/*
 * Serves license inventory records over HTTP, combining the standard list, get, create, update,
 * delete and clone actions inherited from NewCRUDController with extra license assignment, grid
 * and name lookup endpoints. Each action hands its request object to MediatR and turns the
 * handler's answer into an HTTP response.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries;

namespace Pelbefen.Web.API.Controllers.AssetManagement;

[ApiController]
[Authorize]
[Route("api/AssetManagement/LicenseInventories")]
public class LicenseInventoriesController : NewCRUDController<GetLicenseInventoryListQuery, GetLicenseInventoryQuery, InventoryLicensesCommand, UpdateLicenseInventoryCommand, RemoveLicenseInventoryCommand>
{
    public LicenseInventoriesController
    (
        DAOContext context,
        IMediator mediator,
        IMapper mapper
    ) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Overloads Create on its own sub-route, so it does not clash with the inherited POST at the
    /// controller root.
    /// </summary>
    [HttpPost("AssignLicenseToPerson")]
    public virtual async Task<IActionResult> Create([FromBody] AssignLicenseToPersonCommand command) =>
        CreateResult(await this._mediator.Send(command));

    [HttpPost("AssignLicenseToAsset")]
    public virtual async Task<IActionResult> Create([FromBody] AssignLicenseToAssetCommand command) =>
        CreateResult(await this._mediator.Send(command));

    /// <summary>
    /// Binds grid options from the query string rather than the body.
    /// </summary>
    [HttpGet("GetAllForGrid")]
    public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetLicenseInventoryGridInlineListQuery q) => GetResult(await _mediator.Send(q));

    /// <summary>
    /// Returns the handler result with a fixed 200 status instead of passing it through GetResult.
    /// </summary>
    [HttpGet("GetLicenseInventoryNameById")]
    public async Task<IActionResult> GetAssetNameById([FromQuery] GetLicenseInventoryNameByIdQuery q) =>
        StatusCode(200, await this._mediator.Send(q));
}
