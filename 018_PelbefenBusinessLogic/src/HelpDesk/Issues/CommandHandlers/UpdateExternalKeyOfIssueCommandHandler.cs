/*
 * Sets an issue's external key for UpdateExternalKeyOfIssueCommand once the caller passes the
 * data-permission check. The write and the commit are handed to a single repository call.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateExternalKeyOfIssueCommandHandler : IRequestHandler<UpdateExternalKeyOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService dataPermissionService;

        public UpdateExternalKeyOfIssueCommandHandler(DAOContext context, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(UpdateExternalKeyOfIssueCommand request, CancellationToken cancellationToken)
        {
            var isAcessible = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id);

            if (!isAcessible)
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            try
            {
               
                // The repository method both edits and commits, so nothing else here has to save.
                await context.IssueRepository.EditIssueExternalKeyWithCommit(request.Id, request.ExternalKey);
            }
            catch (Exception ex)
            {
                // Any failure from the edit or commit is reported as Forbidden with the exception
                // message. On success the issue id is returned.
                return new CommandResult(ResultStatus.Forbidden, ex.Message);
            }
             
            return new CommandResult(request.Id);
        }
    }
}
