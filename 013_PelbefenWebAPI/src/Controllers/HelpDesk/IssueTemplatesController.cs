/*
 * Serves issue templates under api/HelpDesk/IssueTemplates with no actions of its own, so every
 * endpoint comes from the generic base given the five request types in its declaration.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/IssueTemplates")]
    public class IssueTemplatesController : NewCRUDController<GetIssueTemplateListQuery, GetIssueTemplateQuery, CreateIssueTemplateCommand, UpdateIssueTemplateCommand, RemoveIssueTemplateCommand>
    {
        /// <summary>
        /// Only forwards the injected context, mediator and mapper to the base.
        /// </summary>
        public IssueTemplatesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
