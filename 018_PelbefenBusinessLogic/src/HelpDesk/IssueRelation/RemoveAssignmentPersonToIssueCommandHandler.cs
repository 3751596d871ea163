/*
 * Removes one person relation (assignee, observer or another context) from a help desk issue.
 * Checks run in a fixed order: data permission first (Forbidden), then that the issue and the
 * person exist (NotFound), then that the issue is not confirmed or closed (Conflict). If the
 * relation is found, it is removed and a Delete entry naming the person is added to the issue
 * history. CommitAsync and the item-change notification run whether or not a relation was found.
 * The issue is then queued again through IssueUserAccessService when the removed relation was an
 * assignee or observer.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using MediatR;

using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Domain.Entities.Users;

using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    public class RemoveAssignmentPersonToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentPersonToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly ICallingUserService callingUserService;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly DataPermissionService dataPermissionService;

        private readonly IStringLocalizer<SharedResource> localizer;

        public RemoveAssignmentPersonToIssueCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, IItemChangeHubService itemChangeHub, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.itemChangeHub = itemChangeHub;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        /// <summary>
        /// Points the DeleteCommandHandler base at IssueRelationRepository, and Handle below uses
        /// the same repository for the removal.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentPersonToIssueCommand request, CancellationToken cancellationToken)
        {
            // The result carries the issue id and is returned on success and on the NotFound
            // paths; the Forbidden and Conflict paths return new results without the id.
            var result = new CommandResult(request.IssueId);

            // Permission is checked before any existence check, so a caller without access gets
            // Forbidden before learning whether the issue or person exists.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            if (!await _context.IssueRepository.ExistsIssue(request.IssueId))
            {
                result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }
            if (!await _context.PersonDAORepository.Exists(request.PersonId))
            {
                result.AddErrorMessage("", $"Person with ID {request.PersonId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;

            }

            // get issue
            DataAccessResult<Issue> issuesResult = await _context.IssueRepository.GetAsync(request.IssueId);
            // issue is used without a null check; this relies on the ExistsIssue check above and
            // GetAsync finding the same issue.
            Issue issue = issuesResult.Data.FirstOrDefault();
            // Confirmed is tested before closed, so an issue that is both gets the "confirmed"
            // message. The number goes in through string Replace, not a format call, so number
            // "HD-12" turns the key text into "Ticket with number HD-12 is already confirmed!".
            if (issue.IsConfirmed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
            if (issue.IsClosed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));

            // The lookup is by issue, person and relation context, so one person can hold separate
            // relations to the same issue in different contexts; only the first match is removed.
            DataAccessResult<Domain.Entities.HelpDesk.IssueRelation> issueRelationsResult = await _context.IssueRelationRepository.GetIssuePersonRelation(request.IssueId, request.PersonId, request.RelationContextId);
            Domain.Entities.HelpDesk.IssueRelation issueRelation = issueRelationsResult.Data.FirstOrDefault();

            if (issueRelation != null)
            {
                await GetCRUDDAORepository().RemoveAsync(issueRelation.Id);

                // person is not null-checked; the PersonDAORepository.Exists check above is what
                // lets person.FullName be read safely.
                DataAccessResult<Person> personeDAOResult = await _context.PersonDAORepository.GetAsNoTrackingAsync(request.PersonId);
                Person person = personeDAOResult.Data.FirstOrDefault();
                IssueHistoryService issueHistoryService = new(_context, callingUserService);
                // The history attribute is IssueAssigneePerson only for the Assignee context;
                // every other context, Observer included, is recorded as IssueObserverPerson.
                IssueHistory issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                    request.IssueId,
                    issueRelation.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee ? SystemAttributeCode.IssueAssigneePerson : SystemAttributeCode.IssueObserverPerson,
                    request.PersonId,
                    person.FullName,
                    changeType: AttributeChangeType.Delete
                );
                await _context.IssueHistoryRepository.AddAsync(issueHistory);
            }
            else
            {
                // The command status is not changed here, so the caller gets an error message but
                // not a NotFound status, and the commit and notification below still run.
                result.AddErrorMessage("", $"Relationship between issue with ID {request.IssueId} and person with ID {request.PersonId} does not exist anymore!");
            }

            await _context.CommitAsync();

            // Update is announced for the issue even when no relation was removed.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.IssueId, ItemChangeType.Update);

            // Add issue to user queue if user is assignee or observer
            if (issueRelation != null
                && (issueRelation.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee
                || issueRelation.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                )
            {
                // issue.Id equals request.IssueId here; the queue call is reached only when a
                // relation was actually removed.
                await new IssueUserAccessService(_context).AddIssueToQueue(issue.Id);
            }

            return result;
        }
    }
}
