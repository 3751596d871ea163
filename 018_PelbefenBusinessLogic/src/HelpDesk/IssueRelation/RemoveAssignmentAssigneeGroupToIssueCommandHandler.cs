/*
 * Clears the assignee group from a help-desk ticket after checking write permission, that the
 * ticket exists, and that it is neither closed nor confirmed. The clearing itself happens entirely
 * inside IssueRepository.RemoveAssigneeGroupAssignment, which is passed the calling user's
 * identity. The count that call returns must be exactly 1 for the command to succeed.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelation;
public class RemoveAssignmentAssigneeGroupToIssueCommandHandler : DeleteCommandHandler<RemoveAssignmentAssigneeGroupToIssueCommand, Pelbefen.Domain.Entities.HelpDesk.IssueRelation> {
    private readonly ICallingUserService callingUserService;
    private readonly IStringLocalizer<SharedResource> localizer;
    private readonly DataPermissionService dataPermissionService;

    /// <summary>
    /// Unlike the other handlers here, the calling user service and the localizer are resolved from
    /// the service provider instead of being injected through the constructor.
    /// </summary>
    public RemoveAssignmentAssigneeGroupToIssueCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService) : base(context, mapper, serviceProvider) {
        this.callingUserService = serviceProvider.GetService<ICallingUserService>();
        this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        this.dataPermissionService = dataPermissionService;

    }

    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueRelation> GetCRUDDAORepository() {
        return this._context.IssueRelationRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveAssignmentAssigneeGroupToIssueCommand request, CancellationToken cancellationToken) {

        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Write)) {
            return new CommandResult(ResultStatus.Forbidden);
        }
        CommandResult result = new(request.IssueId);

        if (!await this._context.IssueRepository.ExistsIssue(request.IssueId)) {
            // A missing ticket returns NotFound directly with its message; the closed or confirmed
            // case below answers Forbidden, whereas the other handlers use Conflict for that case.
            return new CommandResult(ResultStatus.NotFound, $"Ticket with Id {request.IssueId} does not exist!");
        }

        // A single repository call covers both the closed and the confirmed state, so the same
        // message is shown for either one.
        if (await _context.IssueRepository.IsIssueClosedOrConfirmed(request.IssueId)) {
            return new CommandResult(ResultStatus.Forbidden, this.localizer["Ticket is already closed and/or confirmed!"].Value);
        }

        // Any returned count other than 1 becomes InternalServerError, whether it is zero or
        // greater than one.
        int resultDb = await _context.IssueRepository.RemoveAssigneeGroupAssignment(request.IssueId, this.callingUserService.IdentityId);
        if (resultDb != 1) {
            return new CommandResult(ResultStatus.InternalServerError);
        }

        // Success returns a new result carrying the issue ID; this handler adds no history entry
        // and runs no rules.
        return new CommandResult(request.IssueId);
    }
}
