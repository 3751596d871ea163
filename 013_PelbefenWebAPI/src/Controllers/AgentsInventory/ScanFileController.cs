/*
 * Read-only endpoints for file scan records, inherited from NewReadController with list and
 * single-item query types. Its route prefix is api/AssetManagement/ScanFile, unlike the
 * AgentsInventory prefix of the neighbouring controllers.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;

namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    [ApiController]
    [Route("api/AssetManagement/[controller]")]
    public class ScanFileController : NewReadController<GetScanFileListQuery, GetScanFileQuery>
    {
        public ScanFileController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

    }
}
