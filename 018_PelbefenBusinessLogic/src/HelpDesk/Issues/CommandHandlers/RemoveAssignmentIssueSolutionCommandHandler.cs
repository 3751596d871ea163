/*
 * Removes the link between an issue and a knowledge base post used as its solution, and keeps the
 * post's solution counter in step. It builds on the generic delete handler, pointing it at the
 * issue solution repository. It overrides Handle to check read access and refuse confirmed or
 * closed issues first. When a link for that issue and post exists, the link is removed and the
 * post's counter is decreased before a single commit.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class RemoveAssignmentIssueSolutionCommandHandler : DeleteCommandHandler<RemoveAssignmentIssueSolutionCommand, IssueSolution>
    {
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public RemoveAssignmentIssueSolutionCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<IssueSolution> GetCRUDDAORepository()
        {
            return _context.IssueSolutionRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentIssueSolutionCommand request, CancellationToken cancellationToken)
        {
            // The result is created up front with the issue id and is returned on success whether
            // or not a link was found.
            CommandResult result = new CommandResult(request.IssueId);
            var issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault()!;

            if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Read))
                return new CommandResult(ResultStatus.Forbidden);

            if (issue.IsConfirmed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));

            if (issue.IsClosed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));

            // The lookup is filtered by both the issue and the post, so only that one pairing is
            // removed.
            var issueSolution = (await _context.IssueSolutionRepository.GetAllForIssueAsync(request.IssueId, request.KnowledgeBasePostId)).Data.FirstOrDefault()!;

            if (issueSolution != null!)
            {
                await GetCRUDDAORepository().RemoveAsync(issueSolution.Id);

                var knowledgeBasePost = (await _context.KnowledgeBasePostRepository.GetAsync(request.KnowledgeBasePostId)).Data.FirstOrDefault()!;
                // A post counted as the solution for 3 issues drops to 2. The counter is edited in
                // memory and then handed to EditAsync.
                knowledgeBasePost.SolutionCount--;

                await _context.KnowledgeBasePostRepository.EditAsync(knowledgeBasePost);
                // The commit comes after both the removal and the counter edit.
                await _context.CommitAsync();
            }

            return result;
        }
    }
}
