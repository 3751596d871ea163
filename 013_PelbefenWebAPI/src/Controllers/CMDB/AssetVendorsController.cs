/*
 * Serves the asset-vendor endpoints under api/AssetManagement/AssetVendors, taking the standard
 * list, read, create, update and remove routes from NewCRUDController through its five request
 * types. It adds one read, GetAssetVendorModelList, which binds its query from the query string,
 * sends it through MediatR and returns the response via GetResult.
 */
namespace Pelbefen.Web.API.Controllers.CMDB
{
    using AutoMapper;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using MediatR;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.CMDB.AssetVendor.Commands;
    using Pelbefen.Web.DTO.CMDB.AssetVendor.Queries;

    [Authorize]
    [ApiController]
    [Route("api/AssetManagement/AssetVendors")]
    public class AssetVendorsController : NewCRUDController<GetAssetVendorListQuery, GetAssetVendorQuery, CreateAssetVendorCommand, UpdateAssetVendorCommand, RemoveAssetVendorCommand>
    {
        public AssetVendorsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpGet("GetAssetVendorModelList")]
        public virtual async Task<IActionResult> GetAssetVendorModelList([FromQuery] GetAssetVendorModelListQuery q)
        {
            var c = await _mediator.Send(q);

            return GetResult(c);
        }
    }
}
