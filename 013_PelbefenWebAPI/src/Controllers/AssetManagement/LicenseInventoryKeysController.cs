/*
 * Gives read-only HTTP access to license inventory keys. Only the list and get-by-id GET actions
 * from NewReadController are exposed, each dispatched through MediatR with the key query types.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey.Queries;

namespace Pelbefen.Web.API.Controllers.AssetManagement;

/// <summary>
/// Inherits from NewReadController rather than NewCRUDController, so no POST, PUT or DELETE routes
/// exist here.
/// </summary>
[ApiController]
[Authorize]
[Route("api/AssetManagement/LicenseInventoryKeys")]
public class LicenseInventoryKeysController : NewReadController<GetLicenseInventoryKeyListQuery, GetLicenseInventoryKeyQuery>
{
    public LicenseInventoryKeysController
    (
        DAOContext context,
        IMediator mediator,
        IMapper mapper
    ) : base(context, mediator, mapper)
    {
    }
}
