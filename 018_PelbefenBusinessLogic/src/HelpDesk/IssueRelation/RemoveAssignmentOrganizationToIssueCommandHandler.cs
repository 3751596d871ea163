/*
 * Removes the link between a help-desk issue and an organization, and records the removal in the
 * issue history. The handler first checks write access to the issue. It then checks that both the
 * issue and the organization exist, and that the issue is neither confirmed nor closed. Only then
 * does it look up the relation for the given relation context. When a relation is found, it
 * deletes it, adds a history entry and commits once at the end; every earlier exit returns without
 * committing.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    // Handler
    public class RemoveAssignmentOrganizationToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentOrganizationToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation>
    {
        /// <summary>
        /// Used only to build the issue history service for the deletion entry.
        /// </summary>
        private readonly ICallingUserService callingUserService;
        private readonly DataPermissionService dataPermissionService;
        /// <summary>
        /// Supplies the conflict messages; their "{0}" placeholder is filled with a plain string
        /// Replace, not string formatting.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer;
        public RemoveAssignmentOrganizationToIssueCommandHandler(DAOContext context,
            ICallingUserService callingUserService,
            IMapper mapper,
            DataPermissionService dataPermissionService,
            IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        /// <summary>
        /// The base delete handler works through this repository, and Handle uses it to remove the
        /// relation by its id.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentOrganizationToIssueCommand request, CancellationToken cancellationToken)
        {
            // Carries the issue id on success and on the not-found and missing-relation exits; the
            // forbidden and conflict results are built fresh instead.
            var result = new CommandResult(request.IssueId);
            // Runs before any existence check, so a caller without write access gets Forbidden
            // rather than NotFound, even for an unknown issue.
            var hasDataAccess = await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write);
            if (!hasDataAccess)
            {
                return new CommandResult(ResultStatus.Forbidden);
            }
            
            var exists = await _context.IssueRepository.ExistsIssue(request.IssueId);
            if (!exists)
            {
                result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }
            // Reuses the same flag for the organization check.
            exists = await _context.OrganizationsRepository.ExistsOrganization(request.OrganizationId);
            if (!exists)
            {
                result.AddErrorMessage("", $"Organization with ID {request.OrganizationId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            // The issue's existence was verified above, so the first row is used without a null
            // check.
            var resultEF = await _context.IssueRepository.GetAsync(request.IssueId);
            var issue = resultEF.Data.FirstOrDefault();
            // Confirmed is tested before closed, so an issue that is both gets the "confirmed"
            // message.
            if (issue.IsConfirmed())
            {
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
            }
            if (issue.IsClosed())
            {
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
            }


            // Matched on issue, organization and relation context, so a link to the same
            // organization under another context stays in place.
            var dbResult = await _context.IssueRelationRepository.GetIssueOrganizationRelation(request.IssueId, request.OrganizationId, request.RelationContextId);

            var relationship = dbResult.Data.FirstOrDefault();
            if (relationship != null)
            {
                await GetCRUDDAORepository().RemoveAsync(relationship.Id);
                // Loaded without tracking only to put the organization's name into the history
                // entry.
                var orgResult = await _context.OrganizationsRepository.GetAsNoTrakckingAsync(request.OrganizationId, new DataQuery());
                var org = orgResult.Data.FirstOrDefault();
                var issueHistoryService = new IssueHistoryService(_context, this.callingUserService, null);
                
                // An Organization relation context logs the IssueOrganization attribute; any other
                // context logs IssueServiceCompanies, both as a Delete change.
                var ih = await issueHistoryService.PrepareIssueHistoryDO(request.IssueId,
                    relationship.IssueRelationContext.SystemCode == Pelbefen.Shared.OrganizationRelationContextCode.Organization ? Pelbefen.Shared.SystemAttributeCode.IssueOrganization : Pelbefen.Shared.SystemAttributeCode.IssueServiceCompanies,
                    request.OrganizationId, org.Name,
                    changeType: Pelbefen.Shared.AttributeChangeType.Delete);

                await this._context.IssueHistoryRepository.AddAsync(ih);
            }
            else
            {
                // A relation already gone is reported as Conflict, not NotFound, and nothing is
                // committed.
                result.AddErrorMessage("", $"Relationship between issue with ID {request.IssueId} and organization with ID {request.OrganizationId} does not exist anymore!");
                result.CommandStatus = ResultStatus.Conflict;
                return result;
            }
            // Reached only after a relation was removed and its history entry added.
            await this._context.CommitAsync();
            return result;
        }
    }
}
