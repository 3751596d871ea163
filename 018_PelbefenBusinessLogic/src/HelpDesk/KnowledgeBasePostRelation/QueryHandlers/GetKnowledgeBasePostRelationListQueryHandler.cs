/*
 * Returns lists of knowledge base post relations. All query handling comes from the generic list
 * handler base, and this class only names the relation repository as the data source.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Queries;
using MediatR;
using Pelbefen.BusinessLogic.Common.Services;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.QueryHandlers
{
    /// <summary>
    /// Implementing the MediatR request handler interface directly ties this class to the list
    /// query, with an ICommandResult as the response.
    /// </summary>
    public class GetKnowledgeBasePostRelationListQueryHandler : GetListQueryHandler<GetKnowledgeBasePostRelationListQuery, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>, IRequestHandler<GetKnowledgeBasePostRelationListQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;

        public GetKnowledgeBasePostRelationListQueryHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// The base list handler reads relations through this repository, so any filtering or
        /// includes come from the repository and the base class.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetReadDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }
    }

}
