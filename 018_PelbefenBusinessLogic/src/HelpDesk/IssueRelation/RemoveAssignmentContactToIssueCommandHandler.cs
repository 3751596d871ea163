/*
 * Removes the link between a ticket and a contact within a given relation context. Checks run in
 * order: write permission on the issue, then existence of the issue, then existence of the
 * contact. Any failure returns before data changes. This handler does not check whether the ticket
 * is confirmed or closed and writes no history entry. A missing relation ends with Conflict and no
 * commit.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    /// <summary>
    /// Only the permission service is injected; no user service or localizer is needed because this
    /// handler writes no history and returns no localized messages.
    /// </summary>
    public class RemoveAssignmentContactToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentContactToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly DataPermissionService dataPermissionService;

        public RemoveAssignmentContactToIssueCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentContactToIssueCommand request, CancellationToken cancellationToken)
        {
            // Successful and NotFound outcomes return this result, which carries the issue ID.
            // Forbidden returns a fresh result without it.
            var result = new CommandResult(request.IssueId);

            // A caller without write access on the issue gets Forbidden before any existence check
            // runs.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
                return new CommandResult(ResultStatus.Forbidden);

            if (!await _context.IssueRepository.ExistsIssue(request.IssueId))
            {
                result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            if (!await _context.ContactRepository.ExistsContact(request.ContactId))
            {
                result.AddErrorMessage("", $"Contact with ID {request.ContactId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            // The relation context ID narrows the match, so a contact linked to the same ticket
            // under another context is not removed.
            Pelbefen.Domain.Entities.HelpDesk.IssueRelation relation = (await _context.IssueRelationRepository.GetIssueContactRelation(request.IssueId, request.ContactId, request.RelationContextId)).Data.FirstOrDefault();
            // Removal is by the relation's own ID. The change takes effect only at CommitAsync
            // below.
            if (relation != null)
                await GetCRUDDAORepository().RemoveAsync(relation.Id);
            else
            {
                result.AddErrorMessage("", $"Relationship between ticket with ID {request.Id} and contact with ID {request.ContactId} does not exist anymore!");
                // A relation that is already gone is reported as Conflict, and the method returns
                // before committing.
                result.CommandStatus = ResultStatus.Conflict;
                return result;
            }

            // Reached only after a successful removal, so this commit always persists exactly one
            // deletion.
            await _context.CommitAsync();

            return result;
        }
    }
}
