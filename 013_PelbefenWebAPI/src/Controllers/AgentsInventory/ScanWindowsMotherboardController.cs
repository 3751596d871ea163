/*
 * Read-only endpoints for Windows motherboard scan records under
 * api/AgentsInventory/ScanWindowsMotherboard. Everything is inherited from NewReadController,
 * parameterised by the motherboard list and single-item query types, with no actions added.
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
    public class ScanWindowsMotherboardController : NewReadController<GetScanWindowsMotherboardListQuery, GetScanWindowsMotherboardQuery>
    {
        public ScanWindowsMotherboardController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }


    }
}
