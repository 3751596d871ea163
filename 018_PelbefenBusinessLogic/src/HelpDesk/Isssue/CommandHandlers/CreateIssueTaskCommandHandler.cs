/*
 * Attaches tasks created from task templates to an issue after confirming that the caller has
 * write access to it. The ids in request.TaskIds go into an AssignTasksToIssueAction that runs
 * over the shared DAOContext. Any exception from the action is logged, and the caller receives an
 * InternalServerError result with no message.
 */
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.CommandHandlers
{
    public class CreateIssueTaskCommandHandler : IRequestHandler<CreateIssueTaskCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ILogger<CreateIssueTaskCommandHandler> logger;
        private readonly DataPermissionService dataPermissionService;

        public CreateIssueTaskCommandHandler(DAOContext context, ILogger<CreateIssueTaskCommandHandler> logger, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.logger = logger;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(CreateIssueTaskCommand request, CancellationToken cancellationToken)
        {
            // No existence check follows, so an unknown IssueId reaches the action whenever
            // IsAccessibleAsync accepts it.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            try
            {
                // TaskIds are passed through unchanged as template ids; the action alone decides
                // how an empty list is treated.
                var param = new AssignTasksToIssueActionParams() { TaskTemplateIds = request.TaskIds };
                var action = new AssignTasksToIssueAction(request.IssueId, param, this.context);
                await action.DoActionAsync();
                // Returning inside the try means OK is sent only when DoActionAsync finished
                // without throwing.
                return new CommandResult(ResultStatus.OK);
            }
            catch (Exception ex)
            {
                // The full exception text goes only to the log, while the caller sees a bare
                // status.
                this.logger.LogError("[CreateIssueTaskCommandHandler]", ex.ToString());
                return new CommandResult(ResultStatus.InternalServerError);
            }
        }
    }
}
