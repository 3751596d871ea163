/*
 * Removes the link between a help desk ticket and a configuration item and records the removal in
 * the ticket's history. Handle runs its checks in a fixed order: write permission on the issue,
 * then that the issue exists, then that the configuration item exists, then that the ticket is
 * neither confirmed nor closed. Each failed check returns at once, before any data changes. Only
 * after all checks pass is the relation looked up and deleted through the repository from
 * GetCRUDDAORepository, and a Delete history entry added. Both changes are saved by the single
 * CommitAsync at the end.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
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
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    /// <summary>
    /// The base delete handler receives the context and mapper, and _context used throughout Handle
    /// is inherited from it.
    /// </summary>
    public class RemoveAssignmentConfigurationItemToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentConfigurationItemToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly ICallingUserService callingUserService;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public RemoveAssignmentConfigurationItemToIssueCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        /// <summary>
        /// Supplies the repository that Handle uses to delete the relation row by its ID.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentConfigurationItemToIssueCommand request, CancellationToken cancellationToken)
        {
            // This result carries the issue ID. It is the value returned on success, and it also
            // collects the NotFound errors below.
            var result = new CommandResult(request.IssueId);

            // Permission is checked before existence, so a caller without write access gets
            // Forbidden even for an issue ID that does not exist.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write))
                return new CommandResult(ResultStatus.Forbidden);

            if (!await _context.IssueRepository.ExistsIssue(request.IssueId))
            {
                result.AddErrorMessage("", $"Ticket with ID {request.IssueId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            if (!await _context.ConfigurationItemRepository.Exists(request.ConfigurationItemId))
            {
                result.AddErrorMessage("", $"Configuration item with ID {request.ConfigurationItemId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;
                return result;
            }

            // The existence check above means the issue is expected to be found here. The
            // null-forgiving operator only suppresses the compiler's nullable warning and adds no
            // runtime check.
            Pelbefen.Domain.Entities.HelpDdesk.Issue issue = (await _context.IssueRepository.GetAsync(request.IssueId)).Data.FirstOrDefault();
            // Confirmed or closed tickets keep their relations. The localized template's {0} is
            // replaced with the ticket number, so with Number "T-17" the message reads "...number
            // T-17 is already confirmed!".
            if (issue!.IsConfirmed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));

            if (issue!.IsClosed())
                return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));


            // The relation is matched by the issue and configuration item pair. If several rows
            // match, FirstOrDefault takes the first one.
            DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> relationResult = await _context.IssueRelationRepository.GetIssueConfigurationItemsRelation(request.IssueId, request.ConfigurationItemId);
            Pelbefen.Domain.Entities.HelpDesk.IssueRelation relation = relationResult.Data.FirstOrDefault();

            if (relation != null)
            {
                await GetCRUDDAORepository().RemoveAsync(relation.Id);

                var ci = (await _context.ConfigurationItemRepository.GetAsync(request.ConfigurationItemId)).Data.FirstOrDefault();
                // The history entry stores the configuration item's ID and name as the removed
                // value, with null new values and change type Delete. The item is read after the
                // relation is removed, and its name is what appears in the history.
                IssueHistory issueHistory = await new IssueHistoryService(_context, callingUserService).PrepareIssueHistoryDO(request.IssueId, SystemAttributeCode.IssueConfigurationItems, request.ConfigurationItemId, ci.Name, null, null, AttributeChangeType.Delete);
                var attributeDefinition = await _context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueConfigurationItems);
                // The relation's own attribute ID takes precedence. Only when it is null does the
                // entry fall back to the system attribute for issue configuration items.
                issueHistory.AttributeDefinitionId = relation.AttributeId ?? attributeDefinition.Id;

                await _context.IssueHistoryRepository.AddAsync(issueHistory);
            }
            else
                result.AddErrorMessage("", $"Relationship between issue with ID {request.Id} and CI with ID {request.ConfigurationItemId} does not exist anymore!");

            // The commit runs on both branches. When no relation was found, nothing was staged,
            // and the result keeps its issue ID plus the added error message.
            await _context.CommitAsync();

            return result;
        }
    }
}
