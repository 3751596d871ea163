/*
 * Handles the update command for a user-group-exists-with-members workflow condition. It builds a
 * new WorkflowCondition entity from the request and passes it, together with the request, to the
 * inherited Handle overload of UpdateWorkflowConditionCommandHandler, returning that result
 * unchanged. The searched phrase has no column of its own. It is wrapped in
 * UserGroupExistsWithMembersConditionParams and stored as JSON in RightOperandValue.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowCondition.CommandHandlers;

public class UpdateUserGroupExistsWithMembersWorkflowConditionCommandHandler
    : UpdateWorkflowConditionCommandHandler<UpdateUserGroupExistsWithMembersWorkflowConditionCommand>
{
    public UpdateUserGroupExistsWithMembersWorkflowConditionCommandHandler(
        DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override async Task<ICommandResult> Handle(
        UpdateUserGroupExistsWithMembersWorkflowConditionCommand request,
        System.Threading.CancellationToken cancellationToken)
    {
        // The entity is constructed here rather than loaded, so only the properties set in this
        // initializer carry request values. Id is the only key this handler supplies.
        var entity = new global::Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new UserGroupExistsWithMembersConditionParams
            {
                SearchedPhrase = request.SearchedPhrase
            }),
            PendingForExpectedResult = request.PendingForExpectedResult,
            ExpectedResult = request.ExpectedResult,
            PeriodicCheckEnabled = request.PeriodicCheckEnabled
        };

        // This calls the base class's entity-taking overload, not this override, because its first
        // argument is the built entity rather than the command.
        return await Handle(entity, request, cancellationToken);
    }
}
