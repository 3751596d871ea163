/*
 * Serves issue comment templates under api/HelpDesk/IssueCommentTemplates with no actions of its
 * own. Every route comes from the generic CRUD base, whose type arguments name the list, single,
 * create, update and remove messages it sends through MediatR.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk;

/// <summary>
/// Controller for managing <see cref="HelpDesk.IssueCommentTemplate"/> items.
/// </summary>
[Authorize]
[ApiController]
[Route("api/HelpDesk/IssueCommentTemplates")]
public class IssueCommentTemplatesController : NewCRUDController<GetIssueCommentTemplateListQuery, GetIssueCommentTemplateQuery, CreateIssueCommentTemplateCommand, UpdateIssueCommentTemplateCommand, RemoveIssueCommentTemplateCommand>
{
    public IssueCommentTemplatesController(DAOContext context, IMediator mediator, AutoMapper.IMapper mapper)
        : base(context, mediator, mapper)
    {
    }
}
