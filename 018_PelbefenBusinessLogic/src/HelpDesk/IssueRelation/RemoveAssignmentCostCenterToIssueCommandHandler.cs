/*
 * Removes the link between a ticket and a cost center within a relation context and writes a
 * Delete entry to the ticket's history. Handle checks, in order, write permission on the issue,
 * that the issue and the cost center exist, and that the ticket is neither confirmed nor closed.
 * Each failed check returns before data changes. When the relation is found, its deletion and the
 * new history entry are saved together by the final CommitAsync. When it is not found, only an
 * error message is added to the result.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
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
    public class RemoveAssignmentCostCenterToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentCostCenterToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly ICallingUserService callingUserService;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public RemoveAssignmentCostCenterToIssueCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentCostCenterToIssueCommand request, CancellationToken cancellationToken)
        {
            // This result carries the issue ID and is returned on success and for the NotFound
            // cases. Forbidden and Conflict return new result objects instead.
            var result = new CommandResult(request.IssueId);

            // Permission comes first, so a caller without write access gets Forbidden regardless
            // of whether the IDs exist.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
                return new CommandResult(ResultStatus.Forbidden);
             
            if (!await _context.IssueRepository.ExistsIssue(request.IssueId))
            {
                result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            if (!await _context.CostCenterRepository.Exists(request.CostCenterId))
            {
                result.AddErrorMessage("", $"Cost center with ID {request.CostCenterId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            // The issue was confirmed to exist above, so the first returned row is expected to be
            // present. The null-forgiving operator adds no runtime check.
            Pelbefen.Domain.Entities.HelpDdesk.Issue issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault();
            // The {0} in the localized template is replaced by the ticket number. For example,
            // Number "T-17" yields "...number T-17 is already closed!".
            if (issue!.IsConfirmed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));

            if (issue!.IsClosed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));


            // The match uses issue, cost center and relation context together, and FirstOrDefault
            // takes the first matching row.
            Pelbefen.Domain.Entities.HelpDesk.IssueRelation relation = (await _context.IssueRelationRepository.GetIssueCostCenterRelation(request.IssueId, request.CostCenterId, request.RelationContextId)).Data.FirstOrDefault();
            if (relation != null)
            {
                await GetCRUDDAORepository().RemoveAsync(relation.Id);

                var costCenter = (await _context.CostCenterRepository.GetAsync(request.CostCenterId)).Data.FirstOrDefault();
                // The removed value is shown as "[number] name". For example, a cost center with
                // Number 4100 and Name Sales is recorded as "[4100] Sales", with null new values.
                IssueHistory issueHistory = await new IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueCostCenters, request.CostCenterId, $"[{costCenter.Number}] {costCenter.Name}", null, null, AttributeChangeType.Delete);

                await _context.IssueHistoryRepository.AddAsync(issueHistory);
            }
            else
                result.AddErrorMessage("", $"Relationship between issue with ID {request.IssueId} and cost center with ID {request.CostCenterId} does not exist anymore!");

            // The commit runs whether or not a relation was found. If none was found, nothing was
            // staged, and only the error message in the result reports it.
            await _context.CommitAsync();

            return result;
        }
    }
}
