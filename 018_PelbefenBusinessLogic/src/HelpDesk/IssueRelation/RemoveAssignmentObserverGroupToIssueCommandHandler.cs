/*
 * Removes an observer group's assignment from an issue, then passes the issue to
 * IssueUserAccessService.AddIssueToQueue. Handle checks data permission, then existence, then the
 * closed-or-confirmed state, and returns at the first failure. The removal is a single repository
 * call that takes the calling user's IdentityId.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.BusinessLogic.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;

public class RemoveAssignmentObserverGroupToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentObserverGroupToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
{
    private readonly ICallingUserService callingUserService;
    private readonly DataPermissionService dataPermissionService;
    readonly IStringLocalizer<SharedResource> localizer;

    public RemoveAssignmentObserverGroupToIssueCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider,
        DataPermissionService dataPermissionService) : base(context, mapper, serviceProvider)
    {
        // ICallingUserService is resolved from the provider. Its IdentityId is passed to the
        // removal call below.
        callingUserService = serviceProvider.GetService<ICallingUserService>();
        this.dataPermissionService = dataPermissionService;
        localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
    }

    protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
    {
        return _context.IssueRelationRepository;
    }
    override public async Task<ICommandResult> Handle(RemoveAssignmentObserverGroupToIssueCommand request, CancellationToken cancellationToken)
    {
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
        {
            return new CommandResult(Utilities.ResultStatus.Forbidden);
        }

        CommandResult result = new CommandResult(request.IssueId);
        bool issueExists = (await _context.IssueRepository.ExistsIssue(request.IssueId));
        if (!issueExists)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound, $"Ticket with Id {request.IssueId} does not exist!");
        }

        if (await _context.IssueRepository.IsIssueClosedOrConfirmed(request.IssueId))
        {
            // A closed or confirmed issue is rejected here with Forbidden, where the other two
            // handlers use Conflict.
            return new CommandResult(Utilities.ResultStatus.Forbidden, localizer["Ticket is already closed and/or confirmed!"].Value);
        }

        // The call must report exactly one removed assignment. Zero, or more than one, returns
        // InternalServerError and skips the queueing step.
        if (await _context.IssueRepository.RemoveObserverGroupAssignment(request.IssueId, request.ObserverGroupId, callingUserService.IdentityId) != 1)
        {
            return new CommandResult(Utilities.ResultStatus.InternalServerError);
        }

        var issueService = new IssueUserAccessService(_context);
        // Reached only after exactly one assignment was removed.
        await issueService.AddIssueToQueue(request.IssueId);

        // On success a fresh result keyed by the issue ID is returned.
        return new CommandResult(request.IssueId);
    }
}
