/*
 * Serves licenses over HTTP, relying entirely on NewCRUDController for list, get, create, update,
 * clone and delete. The generic arguments choose which MediatR requests each route sends.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Queries;

namespace Pelbefen.Web.API.Controllers.AssetManagement;

/// <summary>
/// Because RemoveLicenseCommand fills the delete slot, it must have a parameterless constructor.
/// </summary>
[ApiController]
[Authorize]
[Route("api/AssetManagement/Licenses")]
public class LicensesController : NewCRUDController<GetLicenseListQuery, GetLicenseQuery, CreateLicenseCommand, UpdateLicenseCommand, RemoveLicenseCommand>
{
    public LicensesController
    (
        DAOContext context,
        IMediator mediator,
        IMapper mapper
    ) : base(context, mediator, mapper)
    {
    }
}
