/*
 * Deletes a knowledge base post relation entirely through the base delete handler. This class only
 * supplies the post relation repository and adds no permission checks or lookups of its own.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    public class RemoveKnowledgeBasePostRelationCommandHandler : DeleteCommandHandler<RemoveKnowledgeBasePostRelationCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        public RemoveKnowledgeBasePostRelationCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }
    }
}
