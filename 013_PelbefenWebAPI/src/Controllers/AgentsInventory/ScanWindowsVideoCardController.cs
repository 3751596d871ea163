/*
 * Read-only endpoints under api/AgentsInventory/ScanWindowsVideoCard, although the generic
 * arguments are the video controller list and single-item queries. NewReadController supplies both
 * reads, and no actions are declared here.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Queries;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AgentsInventory/[controller]")]
    public class ScanWindowsVideoCardController : NewReadController<GetScanWindowsVideoControllerListQuery, GetScanWindowsVideoControllerQuery>
    {
        public ScanWindowsVideoCardController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }


    }
}
