/*
 * Converts an UpdateIssueAuthorCCConditionCommand into a RuleConditionDefinition and hands it to
 * the inherited entity-based Handle overload, returning its result unchanged. The request's Values
 * are serialized as IssueAuthorCostCenterConditionParams into the right operand. RuleId is copied
 * as well.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueAuthorCCConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAuthorCCConditionCommand>
    {

        public UpdateIssueAuthorCCConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueAuthorCCConditionCommand request, CancellationToken cancellationToken)
        {
            // No left operand is set. The selected values exist only inside the RightOperandValue
            // JSON.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorCostCenterConditionParams() { Values = request.Values }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
