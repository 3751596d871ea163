/*
 * Moves an issue's SLA onto a different SLA definition. It loads the SLA record and checks the
 * caller's access against the issue that owns it. It refuses to change an SLA whose status is
 * Completed, returning Conflict. Otherwise it sets the new definition id and commits.
 */
using AutoMapper.Internal;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Handles the editing of an issue SLA (Service Level Agreement) definition by its unique identifier.
    /// </summary>
    public class EditIssueSLADefinitionCommandHandler : IRequestHandler<EditIssueSLADefinitionCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService dataPermissionService;

        public EditIssueSLADefinitionCommandHandler(DAOContext context, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(EditIssueSLADefinitionCommand request, CancellationToken cancellationToken)
        {
            // A missing IssueSLAId becomes the default Guid before the lookup.
            var data = await context.IssueSLARepository.GetAsync(request.IssueSLAId.GetValueOrDefault());
            // Assumes that the lookup found a row. If it found none, sla is null and reading
            // sla.IssueId below throws.
            var sla = data.Data!.FirstOrDefault()!;

            // Permission is checked against the owning issue, not against the SLA record itself.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, sla.IssueId))
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            

            // A Completed SLA is locked: the caller gets Conflict and nothing is saved.
            if (sla.SLAStatus == IssueSLAStatus.Completed)
            {
                return new CommandResult()
                {
                    CommandStatus = Utilities.ResultStatus.Conflict
                };
            }

            // A missing DefinitionId is stored as the default Guid.
            sla.SLADefinitionId = request.DefinitionId.GetValueOrDefault();

            await context.IssueSLARepository.EditAsync(sla);
            // The edit takes effect only with this commit.
            await context.CommitAsync();

            return new CommandResult()
            {
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
