/*
 * Serves knowledge base categories under api/HelpDesk/KnowledgeBaseCategories with no actions of
 * its own. All endpoints come from the generic base given the list, single, create, update and
 * remove request types, and [Authorize] on the class applies to each of them.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    [Authorize]
    [ApiController]
	[Route("api/HelpDesk/KnowledgeBaseCategories")]
    public class KnowledgeBaseCategoriesController : NewCRUDController<GetKnowledgeBaseCategoryListQuery, GetKnowledgeBaseCategoryQuery, CreateKnowledgeBaseCategoryCommand, UpdateKnowledgeBaseCategoryCommand, RemoveKnowledgeBaseCategoryCommand>
    {
        public KnowledgeBaseCategoriesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
