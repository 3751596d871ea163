/*
 * Moves an issue to a new type and category. After a write-permission check, it verifies that the
 * issue, the type and the category exist and that the category has a type. It then edits both
 * values with the calling user's identity. The changed-issue-type rules run only when that edit
 * reports success. Each failed check returns early with its own status.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class ChangeIssueTypeCommandHandler : IRequestHandler<ChangeIssueTypeCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly IStringLocalizer<ChangeIssueTypeCommandHandler> localizer;
        private readonly DataPermissionService dataPermissionService;
        private readonly ICallingUserService? userService;

        public ChangeIssueTypeCommandHandler(DAOContext context, IServiceProvider serviceProvider, IStringLocalizer<ChangeIssueTypeCommandHandler> localizer, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.localizer = localizer;
            this.dataPermissionService = dataPermissionService;

            this.userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService))!;
        }

        public async Task<ICommandResult> Handle(ChangeIssueTypeCommand request, CancellationToken cancellationToken)
        {
            // Built with the issue id up front and returned at the end as the success result, even
            // when the edit reports false and no rules run.
            var commandResult = new CommandResult(request.Id);
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Write))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }
            // The existence checks run in the order issue, type, category, so only the first
            // missing one is reported.
            if (!await context.IssueRepository.ExistsIssue(request.Id))
            {
                return new CommandResult(ResultStatus.NotFound, $"Ticket with Id {request.Id} does not exist!");
            }
            if (!await context.IssueTypeRepository.Exists(request.IssueTypeId))
            {
                return new CommandResult(ResultStatus.NotFound, $"Ticket type with Id {request.IssueTypeId} does not exist!");
            }
            if (!await context.IssueCategoryRepository.Exists(request.IssueCategoryId))
            {
                return new CommandResult(ResultStatus.NotFound, $"Ticket category with Id {request.IssueCategoryId} does not exist!");
            }
            var issueCategory = (await context.IssueCategoryRepository.GetAsync(request.IssueCategoryId)).Data?.FirstOrDefault();
            // A category with a null IssueTypeId is refused as Forbidden with a localized message;
            // a null category from the load takes the same branch.
            if (issueCategory?.IssueTypeId == null)
            {
                return new CommandResult(ResultStatus.Forbidden, localizer["Cannot assign issue category without type"]);
            }
            // userService?.IdentityId passes null when no calling user service was resolved.
            if (await context.IssueRepository.EditIssueTypeCategory(
                    request.Id,
                    request.IssueTypeId,
                    request.IssueCategoryId,
                    userService?.IdentityId))
            {
                // The rules receive a stub issue carrying only the id, and null as the last
                // argument.
                await new RulesInvoker(EventType.ChangedIssueType, new Domain.Entities.HelpDdesk.Issue { Id = request.Id }, context, serviceProvider, null).Invoke();
            }
            return commandResult;
        }
    }
}
