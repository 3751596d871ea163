/*
 * Deletes an issue comment when it exists and the caller can read its parent issue, then queues
 * that issue through IssueUserAccessService. The steps run in a fixed order: lookup, permission
 * check, base delete, queueing. NotFound and Forbidden return before anything changes. The queue
 * call is made only when the base delete reports OK. The issue id comes from the comment loaded at
 * the start, not from the command.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.CommandHandlers
{
    using IssueComment = Pelbefen.Domain.Entities.HelpDdesk.IssueComment;
    public class RemoveIssueCommentCommandHandler : DeleteCommandHandler<RemoveIssueCommentCommand, IssueComment>
    {
        private readonly DataPermissionService dataPermissionService;

        public RemoveIssueCommentCommandHandler(DAOContext context, AutoMapper.IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<IssueComment> GetCRUDDAORepository()
        {
            return _context.IssueCommentRepository;
        }

        public async override Task<ICommandResult> Handle(RemoveIssueCommentCommand request, CancellationToken cancellationToken)
        {
            var result = await GetCRUDDAORepository().GetAsync(request.Id);
            var entry = result.Data.FirstOrDefault();
            if (entry == null)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }
            // Permission is checked against the parent issue at Read level, not against the
            // comment itself.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, entry.IssueId, AccessLevel.Read))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }

            var commandResult = await base.Handle(request, cancellationToken);
            // The entry loaded before the delete still holds IssueId, so it can be used after the
            // row is removed.
            if (commandResult.CommandStatus == Utilities.ResultStatus.OK)
            {
                // A new IssueUserAccessService is created per call on the same context.
                await new IssueUserAccessService(_context).AddIssueToQueue(entry.IssueId);
            }

            return commandResult;
        }
    }
}
