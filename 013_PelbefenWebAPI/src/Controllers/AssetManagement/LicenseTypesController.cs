/*
 * Serves license types over HTTP using the full CRUD and clone set from NewCRUDController with the
 * license type commands and queries. It adds one GET endpoint that sends an active-type list query
 * through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries;

namespace Pelbefen.Web.API.Controllers.AssetManagement;

[ApiController]
[Authorize]
[Route("api/AssetManagement/LicenseTypes")]
public class LicenseTypesController : NewCRUDController<GetLicenseTypeListQuery, GetLicenseTypeQuery, CreateLicenseTypeCommand, UpdateLicenseTypeCommand, DeleteLicenseTypeCommand>
{
    public LicenseTypesController
    (
        DAOContext context,
        IMediator mediator,
        IMapper mapper
    ) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Lives on the GetActiveList sub-route, so it does not collide with the inherited GET by id,
    /// and its result is shaped by GetResult.
    /// </summary>
    [HttpGet("GetActiveList")]
    public async Task<IActionResult> GetAcciveList([FromQuery] GetActiveLicenseTypeListQuery q) =>
        GetResult(await this._mediator.Send(q));
}
