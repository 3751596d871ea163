/*
 * Maps a workflow-stage SLA condition update command onto an SLACondition entity and hands it to
 * the base update routine. The chosen stage ids are serialized with Newtonsoft.Json into
 * RightOperandValue, which is the only part that differs from the other condition update handlers.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class UpdateIssueWorkflowStageSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueWorkflowStageSLAConditionCommand>
    {
        public UpdateIssueWorkflowStageSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) 
        {

        }
        public override async Task<ICommandResult> Handle(UpdateIssueWorkflowStageSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var modelparameters = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueWorkflowStageConditionParams
                {
                    IssueWorkflowStageIds = request.IssueWorkflowStageIds,
                })
            };

            // This calls the base overload that takes the entity, which loads the stored
            // condition, copies fields onto it and commits.
            return await this.Handle(modelparameters, cancellationToken);
        }
    }
}
