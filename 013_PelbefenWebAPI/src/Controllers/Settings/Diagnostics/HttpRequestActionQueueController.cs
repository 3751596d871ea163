/*
 * Gives read-only access to the HTTP request action queue, with only the list and single-item
 * queries of NewReadController wired in. The [controller] token resolves to the class name without
 * its Controller suffix.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Settings.Diagnostics.Queries;

namespace Pelbefen.Web.API.Controllers.Settings.Diagnostics
{
  [ApiController]
  [Route("api/settings/diagnostics/[controller]")]
  public class HttpRequestActionQueueController : NewReadController<GetHttpRequestActionQueueListQuery, GetHttpRequestActionQueueQuery>
  {
    public HttpRequestActionQueueController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }
  }
}
