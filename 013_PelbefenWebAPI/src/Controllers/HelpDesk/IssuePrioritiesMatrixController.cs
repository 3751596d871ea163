/*
 * Exposes the issue priority matrix purely through the generic CRUD base class, closed over the
 * matrix list, item, create, update and remove messages. It adds no actions of its own and only
 * passes its dependencies to the base constructor.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [ApiController]
    [Authorize, Route("api/HelpDesk/[controller]")]
    public class IssuePrioritiesMatrixController : NewCRUDController<GetIssuePriorityMatrixListQuery, GetIssuePriorityMatrixQuery, CreateIssuePriorityMatrixCommand, UpdateIssuePriorityMatrixCommand, RemoveIssuePriorityMatrixCommand>
    {
        public IssuePrioritiesMatrixController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {

        }
    }
}
