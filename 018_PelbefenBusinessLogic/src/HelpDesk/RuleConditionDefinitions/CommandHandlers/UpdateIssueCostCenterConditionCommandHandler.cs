/*
 * Maps an UpdateIssueCostCenterConditionCommand onto a RuleConditionDefinition and forwards it to
 * the inherited entity-based Handle overload, returning its result. The cost center ids are
 * serialized as IssueCostCenterConditionParams into the right operand. The left operand is a fixed
 * string rather than a request value.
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
    public class UpdateIssueCostCenterConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueCostCenterConditionCommand>
    {

        public UpdateIssueCostCenterConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueCostCenterConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandValue is always "IssueCostCenter.Id", whatever the request holds. RuleId
            // is not copied.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = "IssueCostCenter.Id",
                RightOperandValue = JsonConvert.SerializeObject(new IssueCostCenterConditionParams() { CostCenterIds = request.CostCenterIds })
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
