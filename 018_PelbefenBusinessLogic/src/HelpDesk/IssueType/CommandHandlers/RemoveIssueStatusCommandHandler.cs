/*
 * Deletes an issue status, unless the repository reports it as a system status. In that case it
 * returns Conflict without touching the data. Otherwise the work goes to the base
 * DeleteCommandHandler.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;

using MediatR;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueType.CommandHandlers
{
    public class RemoveIssueStatusCommandHandler : DeleteCommandHandler<RemoveIssueStatusCommand, Domain.Entities.HelpDdesk.IssueStatus>
    {
        public RemoveIssueStatusCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueStatus> GetCRUDDAORepository()
        {
            return _context.IssueStatusRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveIssueStatusCommand request, CancellationToken cancellationToken)
        {
            // This check runs before base.Handle, so a system status never reaches the delete
            // path.
            if (await _context.IssueStatusRepository.IsSystem(request.Id))
            {
                return new CommandResult(ResultStatus.Conflict, "Cannot remove system status");
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
