/*
 * Makes the calling user an assignee of an issue. The handler derives from CreateCommandHandler,
 * which receives the IssueRelation repository, but it overrides Handle completely. After the
 * write-access check and the confirmed and closed checks, it looks up the relation context whose
 * system code is Assignee. It then runs AssignPersonListToIssueAction with the caller as the only
 * person. Exceptions become command results, and item-change subscribers are notified only after
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using XSystem = System.DateTime;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    using IssueRelationContext = Pelbefen.Domain.Entities.HelpDesk.IssueRelationContext;
    using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;
    /// <summary>
    /// The generic arguments tie the base handler to IssueRelation entities; the base class
    /// receives the context and the mapper.
    /// </summary>
    public class AssignToMeIssueCommandHandler : CreateCommandHandler<AssignToMeIssueCommand, IssueRelation>
    {
        private readonly IItemChangeHubService itemChangeHub;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public AssignToMeIssueCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        /// <summary>
        /// Supplies the repository that the base handler works against; the overridden Handle below
        /// does not call it directly.
        /// </summary>
        protected override ICRUDDAORepository<IssueRelation> GetCRUDDAORepository()
        {
            return this._context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignToMeIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A tracking read of the issue; this handler uses the base class's _context, not a
                // field of its own.
                var issueResult = await _context.IssueRepository.GetAsync(request.IssueId);
                Issue issue = issueResult.Data.FirstOrDefault();

                // Permission is checked on the loaded entity before the state checks.
                if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Write))
                    return new CommandResult { CommandStatus = ResultStatus.Forbidden };

                if (issue.IsConfirmed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number)
                    };
                }
                if (issue.IsClosed())
                {
                    return new CommandResult
                    {
                        CommandStatus = ResultStatus.Conflict,
                        Message = localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number)
                    };
                }

                // The Assignee relation context is found by system code, and its Id tells the
                // action which kind of relation to create.
                IssueRelationContext relationContext = (await _context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee))
                    .Data.FirstOrDefault();

                // The person list holds only callingUserService.UserId. AddAnotherAssigneePerson
                // is passed as false, and its effect is decided inside the action.
                AssignPersonListToIssueAction assigne = new AssignPersonListToIssueAction(
                    issueId: request.IssueId,
                    _params: new AssignPersonListToIssueActionParams
                    {
                        PersonIds = new List<Guid> { callingUserService.UserId },
                        RelationContextId = relationContext.Id,
                        AddAnotherAssigneePerson = false
                    },
                    context: _context,
                    callingUserService: callingUserService,
                    serviceProvider: serviceProvider);
                await assigne.DoActionAsync();
            }
            catch (HttpException ex)
            {
                return new CommandResult
                {
                    CommandStatus = (ResultStatus)ex.HResult,
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                return new CommandResult
                {
                    CommandStatus = ResultStatus.InternalServerError,
                    Message = ex.Message
                };
            }

            // Reached only when no early return or exception occurred.
            await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, request.IssueId, ItemChangeType.Update);
            // The result carries the issue id from the request.
            return new CommandResult(request.IssueId);
        }
    }
}
