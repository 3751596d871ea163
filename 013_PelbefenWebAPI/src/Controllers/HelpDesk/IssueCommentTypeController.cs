/*
 * Serves issue comment types under api/HelpDesk/IssueCommentTypes purely through the generic CRUD
 * base. Its five type arguments name the messages sent for list, single, create, update and delete
 * requests, and this class adds no routes of its own.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

/// <summary>
/// Controller for managing <see cref="HelpDesk.IssueCommentType"/> items.
/// </summary>
[ApiController]
[Authorize]
[Route("api/HelpDesk/IssueCommentTypes")]
public class IssueCommentTypeController : NewCRUDController<GetIssueCommentTypesListQuery, GetIssueCommentTypeQuery, 
    CreateIssueCommentTypeCommand, UpdateIssueCommentTypeCommand, DeleteIssueCommentTypeCommand>
{
    public IssueCommentTypeController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }
}
