/*
 * Records a knowledge-base post as a solution to an issue. The handler checks write access,
 * refuses confirmed or closed issues, and adds an IssueSolution row. It then increments the post's
 * SolutionCount, and a single CommitAsync saves both changes. Rules for the AddedSolutionToIssue
 * event run only if that commit reports written rows. Exceptions are mapped to results, so the
 * caller always receives a CommandResult.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using XSystem = System.DateTime;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class AssignSolutionToIssueCommandHandler : IRequestHandler<AssignSolutionToIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly DataPermissionService dataPermissionService;
        private readonly IServiceProvider serviceProvider;
        private readonly IStringLocalizer<SharedResource> localizer;

        public AssignSolutionToIssueCommandHandler(DAOContext context, ICallingUserService callingUserService, DataPermissionService dataPermissionService, IServiceProvider serviceProvider, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
            this.serviceProvider = serviceProvider;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(AssignSolutionToIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Issue check
                var issueResult = await context.IssueRepository.GetAsync(request.IssueId);
                // Uses GetAsync rather than the no-tracking read, and the loaded issue is passed
                // on to the rules invoker after commit.
                Issue issue = issueResult.Data.FirstOrDefault();

                if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Write))
                    return new CommandResult { CommandStatus = ResultStatus.Forbidden };

                if (issue.IsConfirmed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number)
                    };
                }
                if (issue.IsClosed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number)
                    };
                }

                // DralaDexId is copied from the context to tie the row to the current tenant.
                // CreatedDate uses local time (XSystem.Now), not UTC.
                var issueSolution = new IssueSolution
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    IssueId = request.IssueId,
                    KnowledgeBasePostId = request.KnowledgeBasePostId,
                    CreatedDate = XSystem.Now
                };
                // The row is only staged here; nothing is written until CommitAsync.
                await context.IssueSolutionRepository.AddAsync(issueSolution);

                // update knowledge base counter
                var post = (await context.KnowledgeBasePostRepository.GetAsync(request.KnowledgeBasePostId.Value)).Data.FirstOrDefault();
                // A read-modify-write on the loaded entity; for example, a post with SolutionCount
                // 3 is saved with 4 in the same commit as the solution row.
                post.SolutionCount++;
                await context.KnowledgeBasePostRepository.EditAsync(post);

                // A commit that writes nothing skips the rules, so they fire only when the
                // solution was actually stored.
                if (await context.CommitAsync() > 0)
                {
                    var invoker = new RulesInvoker(EventType.AddedSolutionToIssue, issue, context, serviceProvider);
                    await invoker.Invoke();
                }
            }
            catch (HttpNotFoundException ex)
            {
                // The HResult is cast to ResultStatus, as in the other handlers.
                return new CommandResult
                {
                    CommandStatus = (ResultStatus)ex.HResult,
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                // Any other failure becomes InternalServerError with the exception message.
                return new CommandResult
                {
                    CommandStatus = ResultStatus.InternalServerError,
                    Message = ex.Message
                };
            }
            // Returns request.Id, not the id generated for the new IssueSolution.
            return new CommandResult(request.Id);
        }
    }
}
