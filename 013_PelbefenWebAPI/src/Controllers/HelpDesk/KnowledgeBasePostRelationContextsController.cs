/*
 * Exposes knowledge base post relation contexts under
 * api/HelpDesk/KnowledgeBasePostRelationContexts purely through a base given a list query and a
 * single-item query. The class adds no actions and declares no command types, and its constructor
 * only passes the injected services on.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/KnowledgeBasePostRelationContexts")]
    public class KnowledgeBasePostRelationContextsController : NewReadController<GetKnowledgeBasePostRelationContextListQuery, GetKnowledgeBasePostRelationContextQuery>
    {
        public KnowledgeBasePostRelationContextsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
