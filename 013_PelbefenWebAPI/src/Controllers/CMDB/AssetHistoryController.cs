/*
 * Serves asset history reads. The base controller handles the standard list and single-item
 * queries. Two extra GET routes bind their query objects from the query string, send them through
 * MediatR and let the inherited GetResult build the response.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.CMDB
{
    [Authorize]
    [ApiController]
    [Route("api/CMDB/AssetHistory")]
    public class AssetHistoryController : NewReadController<Web.DTO.CMDB.AssetHistory.Queries.GetAssetHistoryListQuery, Web.DTO.CMDB.AssetHistory.Queries.GetAssetHistoryQuery>
    {
        public AssetHistoryController(
            DAOContext context,
            IMediator mediator,
            IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetAllForAssetInline")]
        public virtual async Task<IActionResult> GetAllForIssueInline([FromQuery] Web.DTO.CMDB.AssetHistory.Queries.GetAssetHistoryInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetAssetHistoryGridInlineListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
