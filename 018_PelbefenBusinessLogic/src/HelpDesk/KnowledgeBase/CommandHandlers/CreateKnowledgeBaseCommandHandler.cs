/*
 * Creates a knowledge base by handing all of the work to the generic create handler. This class
 * only points that handler at the knowledge base repository held by the shared data context.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBase.CommandHandlers {
    public class CreateKnowledgeBaseCommandHandler : CreateCommandHandler<CreateKnowledgeBaseCommand, Domain.Entities.HelpDesk.KnowledgeBase> {
        public CreateKnowledgeBaseCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
        }

        /// <summary>
        /// Supplies the knowledge base repository from the shared context to the base handler's
        /// create logic.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBase> GetCRUDDAORepository()
        {
            return _context.KnowledgeBaseRepository;
        }

        public override Task<ICommandResult> Handle(CreateKnowledgeBaseCommand request, CancellationToken cancellationToken) {
            return base.Handle(request, cancellationToken);
        }
    }
}
