/*
 * Deletes a workflow stage action from an issue. It loads the action and checks read access to the
 * action's issue. It then removes the action, passing the calling user's id and identity to the
 * repository, and commits. After that it tells the item-change hub that the issue was updated and
 * queues the issue in IssueUserAccessService. When no action matches the id, nothing changes and
 * the requested-id result is returned.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class RemoveIssueWorkflowStageActionCommandHandler : DeleteCommandHandler<RemoveIssueWorkflowStageActionCommand, IssueWorkflowStageAction>
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IItemChangeHubService itemChangeHub;

        public RemoveIssueWorkflowStageActionCommandHandler(DAOContext context, ICallingUserService callingUserService, DataPermissionService dataPermissionService, IServiceProvider serviceProvider, IMapper mapper) : base(context, mapper)
        {
            _callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
            this.serviceProvider = serviceProvider;
            // The item-change hub is resolved from the service provider once, when the handler is
            // built.
            itemChangeHub = serviceProvider.GetService<IItemChangeHubService>();
        }

        protected override ICRUDDAORepository<IssueWorkflowStageAction> GetCRUDDAORepository()
        {
            return _context.IssueWorkflowStageActionRepository;
        }
        public override async Task<ICommandResult> Handle(RemoveIssueWorkflowStageActionCommand request, CancellationToken cancellationToken)
        {
            // The result carries the requested id and is returned both after a removal and when no
            // action is found.
            var result = new CommandResult(request.IssueWorkflowStageActionId);

            var response = await _context.IssueWorkflowStageActionRepository.GetAsync(request.IssueWorkflowStageActionId);
            var action = response.Data.FirstOrDefault();

            // The access check is skipped when no action exists, so a missing id falls through to
            // the plain result.
            if (action != null && !await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, action.IssueId.GetValueOrDefault(), AccessLevel.Read))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }

            if (action != null)
            {
                // The remove call passes the calling user's id and identity together with the
                // action id.
                await _context.IssueWorkflowStageActionRepository.RemoveAsync(action.Id, _callingUserService.UserId, _callingUserService.IdentityId);
                await _context.CommitAsync();
                // The notification is sent only after the commit, so it follows a saved removal.
                await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, action.IssueId.GetValueOrDefault(), Shared.ItemChangeType.Update);
                var service = new IssueUserAccessService(_context);
                // The nullable IssueId is passed here as it is, while the notification above uses
                // GetValueOrDefault.
                await service.AddIssueToQueue(action.IssueId);
            }

            return result;
        }
    }
}
