/*
 * Serves the software-product endpoints under api/AssetManagement/SoftwareProducts entirely
 * through NewCRUDController. The five type arguments name the list query, the single-item query
 * and the create, update and remove commands that the inherited actions send to MediatR. The class
 * adds no actions of its own.
 */
namespace Pelbefen.Web.API.Controllers.AssetManagement
{
    using AutoMapper;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using MediatR;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
    using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Queries;

    [Authorize]
    [ApiController]
    [Route("api/AssetManagement/SoftwareProducts")]
    public class SoftwareProductsController : NewCRUDController<GetSoftwareProductListQuery, GetSoftwareProductQuery, CreateSoftwareProductCommand, UpdateSoftwareProductCommand, RemoveSoftwareProductCommand>
    {
        public SoftwareProductsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
