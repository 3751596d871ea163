/*
 * Updates a knowledge base through the generic update handler. It points that handler at the
 * knowledge base repository and names extra include paths for the localized name and description
 * entries.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBase.CommandHandlers {
    internal class UpdateKnowledgeBaseCommandHandler : UpdateCommandHandler<UpdateKnowledgeBaseCommand, Domain.Entities.HelpDesk.KnowledgeBase> {
        public UpdateKnowledgeBaseCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBase> GetCRUDDAORepository()
        {
            return _context.KnowledgeBaseRepository;
        }

        /// <summary>
        /// These paths reach the base update handler as additional includes. They name the
        /// translation entry collections behind Name and Description.
        /// </summary>
        protected override IEnumerable<string> AdditionalIncludes => new []
        {
            "Name.Entries", "Description.Entries"
        };

        public override Task<ICommandResult> Handle(UpdateKnowledgeBaseCommand request, CancellationToken cancellationToken) {
            return base.Handle(request, cancellationToken);
        }
    }
}
