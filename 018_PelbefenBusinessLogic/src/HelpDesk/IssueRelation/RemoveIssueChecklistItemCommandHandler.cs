/*
 * Removes a checklist item (task) from an issue and deletes the item itself. It runs the same
 * permission, existence and confirmed/closed checks as the person removal, except that the task is
 * looked up in IssueChecklistItemRepository. The item is deleted only when a relation links it to
 * this issue. No history entry and no change notification are produced.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using MediatR;

using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;

using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    public class RemoveIssueChecklistItemCommandHandler : DeleteCommandHandler<RemoveIssueChecklistItemCommand, Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly DataPermissionService dataPermissionService;

        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly IItemChangeHubService itemChangeHub;

        public RemoveIssueChecklistItemCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer, IItemChangeHubService itemChangeHub) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
            this.itemChangeHub = itemChangeHub;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveIssueChecklistItemCommand request, CancellationToken cancellationToken)
        {
            var result = new CommandResult(request.IssueId);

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
            // TaskId is checked against the checklist item repository, so it is the checklist
            // item's own id, not a relation id.
            if (!await _context.IssueChecklistItemRepository.Exists(request.TaskId))
            {
                result.AddErrorMessage("", $"Task with ID {request.TaskId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;

            }

            // get issue
            DataAccessResult<Issue> issuesResult = await _context.IssueRepository.GetAsync(request.IssueId);
            // issue is not null-checked; this relies on the ExistsIssue check above.
            Issue issue = issuesResult.Data.FirstOrDefault();
            if (issue.IsConfirmed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
            if (issue.IsClosed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));

            // Remove checklist item relation
            DataAccessResult<Domain.Entities.HelpDesk.IssueRelation> issueRelationsResult = await _context.IssueRelationRepository.GetIssueChecklistItemRelation(request.IssueId, request.TaskId);
            Domain.Entities.HelpDesk.IssueRelation issueRelation = issueRelationsResult.Data.FirstOrDefault();

            if (issueRelation != null)
            {
                await GetCRUDDAORepository().RemoveAsync(issueRelation.Id);

                // Remove checklist item
                await _context.IssueChecklistItemRepository.RemoveAsync(request.TaskId);
            }
            else
            {
                result.AddErrorMessage("", $"Relationship between issue with ID {request.IssueId} and task with ID {request.TaskId} does not exist anymore!");
            }

            // The commit runs on both branches, even when nothing was removed.
            await _context.CommitAsync();

            return result;
        }
    }
}
