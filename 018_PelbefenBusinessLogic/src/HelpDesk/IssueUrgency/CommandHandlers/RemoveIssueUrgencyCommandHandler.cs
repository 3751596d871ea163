/*
 * Deletes a ticket urgency together with the priority matrix entries that refer to it, then
 * updates the priority matrix. Handle removes the matching matrix rows through the repository and
 * hands deletion of the urgency itself to the DeleteCommandHandler base. It calls the priority
 * matrix service afterwards.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueUrgency.CommandHandlers
{
    public class RemoveIssueUrgencyCommandHandler : DeleteCommandHandler<RemoveIssueUrgencyCommand, Domain.Entities.HelpDdesk.IssueUrgency>
    {
        private readonly IssuePriorityMatrixService issuePriorityMatrixService;
        public RemoveIssueUrgencyCommandHandler(
            DAOContext context,
            IssuePriorityMatrixService issuePriorityMatrixService,
            IMapper mapper)
            : base(context, mapper)
        {
            this.issuePriorityMatrixService = issuePriorityMatrixService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueUrgency> GetCRUDDAORepository()
        {
            return _context.IssueUrgencyRepository;
        }

        public override async Task<ICommandResult> Handle(
            RemoveIssueUrgencyCommand request,
            CancellationToken cancellationToken)
        {
            var result = await _context.IssuePriorityMatrixRepository.GetByUrgency(request.Id);
            var priorityMatrices = result.Data;
            // Matrix rows that point at this urgency are removed before the base handler deletes
            // the urgency. With no matching rows the loop does nothing.
            foreach (var priorityMatrix in priorityMatrices)
            {
                await _context.IssuePriorityMatrixRepository.RemoveAsync(priorityMatrix.Id);
            }
            var commandResult = await base.Handle(request, cancellationToken);
            // The matrix update runs whatever status the base delete returned, and that result is
            // passed back unchanged.
            await issuePriorityMatrixService.UpdatePriorityMatrixAsync();
            return commandResult;
        }
    }
}
