/*
 * Gives read-only access to directory service workstations through the generic read base, which
 * takes only list and get types, so this controller has no create, update or delete routes. One
 * extra action binds GetIsAnyAttachedToOrganizationStructureQuery from the query string, sends it
 * to its handler and returns the result through GetResult.
 */
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.DirectoryService.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.CMDB;

[Route("api/cmdb/[controller]")]
public class DirectoryServiceWorkstationsController : NewReadController<
        GetDirectoryServiceWorkstationListQuery, // ListQuery
        GetDirectoryServiceWorkstationQuery // GetQuery
    >
{
    public DirectoryServiceWorkstationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetIsAnyAttachedToOrganizationStructure")]
    public async Task<IActionResult> GetIsAnyAttachedToOrganizationStructure([FromQuery] GetIsAnyAttachedToOrganizationStructureQuery command)
    {
        ICommandResult r = await _mediator.Send(command);
        return GetResult(r);
    }

}
