/*
 * Provides the full set of list, get, create, update and delete endpoints for issue checklist item
 * templates under api/Core/IssueChecklistItemTemplates. Every action lives in the generic CRUD
 * base, and the five type arguments pick which MediatR request each inherited endpoint binds and
 * sends.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Authorize]
    [ApiController]
    [Route("api/Core/[controller]")]
    public class IssueChecklistItemTemplatesController : NewCRUDController<GetIssueChecklistItemTemplateListQuery, GetIssueChecklistItemTemplateQuery, 
        CreateIssueChecklistItemTemplateCommand, UpdateIssueChecklistItemTemplateCommand, DeleteIssueChecklistItemTemplateCommand>
    {
        /// <summary>
        /// No extra state; context, mediator and mapper go straight to the base.
        /// </summary>
        public IssueChecklistItemTemplatesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
