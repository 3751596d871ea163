/*
 * Deletes an issue impact together with the priority matrix rows that reference it, then refreshes
 * the priority matrix. Handle removes each matrix row found for the impact id and calls the base
 * delete handler. It then runs UpdatePriorityMatrixAsync and returns the delete's own result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueImpact.CommandHandlers;

public class RemoveIssueImpactCommandHandler : DeleteCommandHandler<RemoveIssueImpactCommand, Domain.Entities.HelpDdesk.IssueImpact> {

    private readonly IssuePriorityMatrixService issuePriorityMatrixService;

    public RemoveIssueImpactCommandHandler(DAOContext context, IssuePriorityMatrixService issuePriorityMatrixService, IMapper mapper) : base(context, mapper) {
        this.issuePriorityMatrixService = issuePriorityMatrixService;
    }


    protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueImpact> GetCRUDDAORepository() {
        return _context.IssueImpactRepository;
    }

    public async override Task<ICommandResult> Handle(RemoveIssueImpactCommand request, CancellationToken cancellationToken) {

        var priorityMatrix = await _context.IssuePriorityMatrixRepository.GetByImpact(request.Id);

        // Matrix rows are removed first, one RemoveAsync per row, so none are left pointing at the
        // impact once it is deleted.
        foreach (var item in priorityMatrix.Data) {
            await _context.IssuePriorityMatrixRepository.RemoveAsync(item.Id);
        }

        var response=await base.Handle(request, cancellationToken);

        // The matrix update runs whatever status the delete returned, and its outcome is not part
        // of the response.
        await issuePriorityMatrixService.UpdatePriorityMatrixAsync();

        return response;
    }


}
