/*
 * Exposes knowledge bases over HTTP with no actions of its own. The generic base gets the list,
 * single, create, update and remove request types, and the constructor only forwards the injected
 * database context, mediator and mapper to it.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/KnowledgeBases")]
    public class KnowledgeBasesController : NewCRUDController<
        GetKnowledgeBaseListQuery,
        GetKnowledgeBaseQuery,
        CreateKnowledgeBaseCommand,
        UpdateKnowledgeBaseCommand,
        RemoveKnowledgeBaseCommand>
    {
        public KnowledgeBasesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
