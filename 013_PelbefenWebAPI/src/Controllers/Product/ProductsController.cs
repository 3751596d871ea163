/*
 * Serves products at api/products to authenticated callers. The standard CRUD endpoints come from
 * NewCRUDController, and two extra GET lookups are added here. Each extra action binds its query
 * object from the query string and sends it through MediatR. It then passes the response, viewed
 * as ICommandResult, to the base GetResult to build the HTTP reply.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Product.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Product
{
  [Route("api/products")]
  [ApiController]
  [Authorize]

  public class ProductsController : NewCRUDController<GetProductListQuery, GetProductQuery, CreateProductCommand, UpdateProductCommand, DeleteProductCommand>
  {
    public ProductsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetProductProtocolList")]
    public virtual async Task<IActionResult> GetProductProtocolList([FromQuery] GetProductProtocolListQuery q)
    {
      var m = await _mediator.Send(q);
      // The as cast yields null rather than throwing when the handler's response does not
      // implement ICommandResult.
      var c = m as ICommandResult;
      return GetResult(c);
    }

    [HttpGet("GetAllForList")]
    public virtual async Task<IActionResult> GetAllForList([FromQuery] GetProductListInlineListQuery q)
    {
      var m = await _mediator.Send(q);
      var c = m as ICommandResult;
      return GetResult(c);
    }
  }
}
