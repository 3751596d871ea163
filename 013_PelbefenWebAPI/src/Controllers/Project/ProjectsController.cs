/*
 * Serves projects at api/projects to authenticated callers. The CRUD endpoints come from
 * NewCRUDController, and one extra GET sends a GetProjectListInlineListQuery, bound from the query
 * string, through MediatR.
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
using Pelbefen.Web.DTO.Project.Commands;
using Pelbefen.Web.DTO.Project.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Project
{
  [Route("api/projects")]
  [ApiController]
  [Authorize]

  public class ProjectsController : NewCRUDController<GetProjectListQuery, GetProjectQuery, CreateProjectCommand, UpdateProjectCommand, DeleteProjectCommand>
  {
    public ProjectsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    [HttpGet("GetAllForList")]
    public virtual async Task<IActionResult> GetAllForList([FromQuery] GetProjectListInlineListQuery q)
    {
      var m = await _mediator.Send(q);
      // GetResult is the same base helper used by the read actions of the sibling controllers, so
      // shaping the response stays in the base class.
      var c = m as ICommandResult;
      return GetResult(c);
    }
  }
}
