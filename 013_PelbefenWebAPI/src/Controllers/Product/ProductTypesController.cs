/*
 * Exposes product types at api/products/types to authenticated callers; every endpoint is
 * inherited from NewCRUDController, which the five generic arguments bind to the product type
 * requests.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Product.Queries;

namespace Pelbefen.Web.API.Controllers.Product
{
  [Route("api/products/types")]
  [ApiController]
  [Authorize]

  public class ProductTypesController : NewCRUDController<GetProductTypeListQuery, GetProductTypeQuery, CreateProductTypeCommand, UpdateProductTypeCommand, DeleteProductTypeCommand>
  {
    /// <summary>
    /// Adds nothing of its own; the three dependencies pass straight to the base class.
    /// </summary>
    public ProductTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }
  }
}
