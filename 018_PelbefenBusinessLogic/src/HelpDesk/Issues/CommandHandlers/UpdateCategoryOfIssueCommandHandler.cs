/*
 * Changes an issue's category for UpdateCategoryOfIssueCommand after a chain of guards. Handle
 * loads the issue and returns success early when the category already matches. It then requires
 * write access and rejects confirmed or closed issues with Conflict before running
 * SetIssueCategoryAction. All of this sits in one try block, so an exception from the load, the
 * guards or the action is turned into a CommandResult.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateCategoryOfIssueCommandHandler : IRequestHandler<UpdateCategoryOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateCategoryOfIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            callingUserService = serviceProvider.GetService<ICallingUserService>()!;
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(UpdateCategoryOfIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var result = await context.IssueRepository.GetAsync(request.Id);
                var issue = result.Data.FirstOrDefault();

                // Setting the same category is treated as a no-op success that returns the id
                // without a permission check. If no issue is found, the left side is null, which
                // matches only a request whose IssueCategoryId is also null.
                if (issue?.IssueCategoryId == request.IssueCategoryId)
                {
                    return new CommandResult(request.Id);
                }

                if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Write))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }

                // Confirmed is checked before closed, so an issue in both states reports the
                // confirmed message.
                if (issue.IsConfirmed())
                {
                    // The localized text is used as the lookup key, and the issue number is
                    // substituted for {0} with Replace rather than string.Format.
                    return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
                }

                if (issue.IsClosed())
                {
                    return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
                }

                // IssueCategoryId is unwrapped with .Value; a null here throws, and the general
                // catch below reports that as Forbidden.
                await new SetIssueCategoryAction(request.Id, new SetIssueCategoryActionParams { IssueCategoryId = request.IssueCategoryId!.Value }, context, callingUserService, serviceProvider).DoActionAsync();
            }
            catch (HttpNotFoundException ex)
            {
                // Only HttpNotFoundException keeps its own status, taken from its HResult.
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                // Every other exception, including one from the guards above, becomes Forbidden
                // with its message.
                return new CommandResult(ResultStatus.Forbidden, ex.Message);
            }

            return new CommandResult(request.Id);
        }
    }
}
