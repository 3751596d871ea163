/*
 * Rebuilds a communication-channel workflow condition from its update command and passes it, with
 * the request, to the inherited update Handle. The new WorkflowCondition carries the request's Id,
 * name, operator and result settings. The CommunicationChannelIds list is serialized into
 * RightOperandValue as JSON.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateCommunicationChannelConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateCommunicationChannelWorkflowConditionCommand>
    {
        public UpdateCommunicationChannelConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateCommunicationChannelWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // WorkflowId, ConditionKind, ConditionType and LeftOperandValue are not set on this
            // object, so they keep their default values on the entity handed to the base Handle.
            var condition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams() { CommunicationChannelIds = request.CommunicationChannelIds }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            return await Handle(condition, request, cancellationToken);
        }
    }
}
