/*
 * Read-only access to unique mobile device apps under api/AgentsInventory/UniqueMobileDeviceApps.
 * List and single-item reads are inherited from NewReadController with the unique app query types;
 * the constructor only forwards context, mediator and mapper.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class UniqueMobileDeviceAppsController : NewReadController<GetUniqueMobileDeviceAppListQuery, GetUniqueMobileDeviceAppQuery>
    {
        public UniqueMobileDeviceAppsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }


    }
}
