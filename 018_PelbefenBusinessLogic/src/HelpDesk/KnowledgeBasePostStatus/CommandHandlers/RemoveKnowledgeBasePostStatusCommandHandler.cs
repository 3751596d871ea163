/*
 * Deletes a knowledge base post status but refuses system statuses. For a system status it returns
 * Conflict with a message and never reaches the generic delete logic. For any other status it
 * passes the request on to the base delete handler unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostStatus.CommandHandlers
{
    public class RemoveKnowledgeBasePostStatusCommandHandler : DeleteCommandHandler<RemoveKnowledgeBasePostStatusCommand, Domain.Entities.HelpDesk.KnowledgeBasePostStatus>
    {
        public RemoveKnowledgeBasePostStatusCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostStatus> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostStatusRepository;
        }

        public async override Task<ICommandResult> Handle(RemoveKnowledgeBasePostStatusCommand request, CancellationToken cancellationToken)
        {
            // This check has to come before the base call, because the base handler would
            // otherwise delete the row.
            if (await _context.KnowledgeBasePostStatusRepository.IsSystem(request.Id))
            {
                return new CommandResult(Utilities.ResultStatus.Conflict, "Cannot remove system status");
            }


            // The deletion and its result come entirely from the generic delete handler.
            return await base.Handle(request, cancellationToken);
        }
    }
}
