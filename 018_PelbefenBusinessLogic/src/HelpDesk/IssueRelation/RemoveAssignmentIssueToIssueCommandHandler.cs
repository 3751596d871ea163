/*
 * Removes the link between a child issue (IssueId) and its parent (ParentIssueId) and logs the
 * removal in the parent's history. Handle checks data permission on the child, existence of both
 * issues and then the parent's state, returning at the first failed check. The child is loaded
 * with its IssueType because that type chooses the history attribute code. The final CommitAsync
 * persists the relation removal and the history entry together.
 */
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;
public class RemoveAssignmentIssueToIssueCommandHandler : 
    DeleteCommandHandler<RemoveAssignmentIssueToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
{
    private readonly ICallingUserService callingUserService;
    private readonly DataPermissionService dataPermissionService;
    readonly IStringLocalizer<SharedResource> localizer;
    public RemoveAssignmentIssueToIssueCommandHandler(
        DAOContext context, 
        ICallingUserService callingUserService,
        IMapper mapper,
        IServiceProvider serviceProvider,
        DataPermissionService dataPermissionService
    ) : base(context, mapper, serviceProvider)
    {
        this.callingUserService = callingUserService;
        this.dataPermissionService = dataPermissionService;
        // The localizer is resolved from the service provider, while the other dependencies are
        // injected.
        localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentIssueToIssueCommand request, CancellationToken cancellationToken)
    {
        CommandResult result = new CommandResult(request.IssueId);
        // Access is checked only for the child issue. The parent gets existence and state checks
        // but no permission check.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
        {
            return new CommandResult(Utilities.ResultStatus.Forbidden);
        }

        if (!await _context.IssueRepository.ExistsIssue(request.IssueId))
        {
            result.AddErrorMessage(string.Empty, $"Ticket with ID {request.IssueId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }

        if (!await _context.IssueRepository.ExistsIssue(request.ParentIssueId))
        {
            result.AddErrorMessage(string.Empty, $"Ticket with ID {request.ParentIssueId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }

        // AddWith loads IssueType with the issue, so issue.IssueType is populated when the history
        // attribute is chosen below.
        var tmpIssue = await _context.IssueRepository.GetAsync(request.IssueId,
              new DataQuery().AddWith(nameof(Domain.Entities.HelpDdesk.Issue.IssueType)));
        Domain.Entities.HelpDdesk.Issue? issue = tmpIssue.Data.FirstOrDefault();

        // Only the parent's state blocks the removal. A closed or confirmed child can still be
        // detached from an open parent.
        if(await _context.IssueRepository.IsIssueClosedOrConfirmed(request.ParentIssueId))
        {
            return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Cannot remove issue assignment from confirmed or closed issue."].Value);
        }
        // The match is on child, parent and RelationContextId, so links between the same two
        // issues under other contexts stay.
        var issueRelation = (await _context.IssueRelationRepository.GetIssueParentRelation(request.IssueId, request.ParentIssueId, request.RelationContextId)).Data.FirstOrDefault();
        if (issueRelation != null)
        {
            await GetCRUDDAORepository().RemoveAsync(issueRelation.Id);

            // Save data to table IssueHistory
            IssueHistoryService issueHistoryService = new IssueHistoryService(_context, callingUserService, null);
            // The entry goes into the parent's history, with the child's ID and Number as the
            // removed value. A child of type Incident is logged as IssueIssue, and any other type
            // as IssueTask.
            Domain.Entities.HelpDesk.IssueHistory issueHistory = 
                await issueHistoryService.PrepareIssueHistoryDO(request.ParentIssueId, issue.IssueType.SystemTypeCode == IssueTypeCode.Incident ? SystemAttributeCode.IssueIssue : SystemAttributeCode.IssueTask
                                                                                                            , request.IssueId, issue.Number, null, null, AttributeChangeType.Delete);
            await _context.IssueHistoryRepository.AddAsync(issueHistory);
            // End - Save data to table IssueHistory
        }
        else
        {
            // A missing relation only adds an error message. The result keeps its initial status,
            // and the commit still runs.
            result.AddErrorMessage(string.Empty, $"Relationship between issue with ID {request.IssueId} and issue with ID {request.ParentIssueId} does not exist anymore!");
        }

        await _context.CommitAsync();

        return result;
    }
}
