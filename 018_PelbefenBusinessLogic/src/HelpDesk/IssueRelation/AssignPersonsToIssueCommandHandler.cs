/*
 * Assigns a list of persons to an issue, then tells listeners that the issue changed. Handle loads
 * the issue and rejects the request if the caller lacks data permission or the issue is confirmed
 * or closed. It then builds AssignPersonListToIssueAction from the request, falling back to the
 * Assignee relation context when none is given, and runs it. Exceptions are converted to a
 * CommandResult. The change notification is sent only after the action finishes without error.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation
{
    public class AssignPersonsToIssueCommandHandler : CreateCommandHandler<AssignPersonsToIssueCommand, Domain.Entities.HelpDesk.IssueRelation>
    {
        private readonly IItemChangeHubService itemChangeHub;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public AssignPersonsToIssueCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            // The change-hub service and the calling-user service are resolved from the provider
            // when the handler is built, not on each request.
            itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository()
        {
            return _context.IssueRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignPersonsToIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var issueResult = await _context.IssueRepository.GetAsync(request.IssueId);
                var issue = issueResult.Data.FirstOrDefault();
                // As with organizations, the permission check comes first, then confirmed, then
                // closed, and the first failing check decides the result.
                if (!await dataPermissionService.IsAccessibleAsync(issue))
                    return new CommandResult(Utilities.ResultStatus.Forbidden);

                if (issue.IsConfirmed())
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));

                if (issue.IsClosed())
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));


                var assignPersonListToIssueAction = new AssignPersonListToIssueAction(request.IssueId, new AssignPersonListToIssueActionParams
                {
                    PersonIds = request.PersonIds,
                    RelationContextId = request.RelationContextId ?? (await _context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee)).Data.FirstOrDefault()?.Id,
                    AddAnotherAssigneePerson = request.AddAnotherAssigneePerson
                }, _context, callingUserService, serviceProvider, true);

                await assignPersonListToIssueAction.DoActionAsync();
            }
            catch (HttpException httpx)
            {
                // The HResult of an HttpException is cast straight to ResultStatus and used as the
                // returned status.
                return new CommandResult((Utilities.ResultStatus)httpx.HResult, httpx.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }



            // This runs only on success, because every catch block returns first. It sits outside
            // the try, so an exception thrown while notifying reaches the caller instead of
            // becoming a CommandResult.
            await itemChangeHub.NotiffyItemChanged(Shared.Common.BusinessObjectType.Issue, request.IssueId, Shared.ItemChangeType.Update);

            // The success result carries the issue id, not the ids of any relations created.
            return new CommandResult(request.IssueId);
        }
    }
}
