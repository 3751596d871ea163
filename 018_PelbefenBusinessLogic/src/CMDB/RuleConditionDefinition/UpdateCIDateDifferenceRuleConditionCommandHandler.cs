/*
 * Updates a CI date-difference rule condition. The command's Id and name are kept, and the four
 * subtraction settings are rewritten as the left-operand JSON. The threshold and time unit become
 * the right-operand JSON, and the operator and rule id are copied across. The entity then goes to
 * the inherited update handler.
 */
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    public class UpdateCIDateDifferenceRuleConditionCommandHandler : UpdateConditionCommandHandler<UpdateCIDateDifferenceRuleConditionCommand>
    {
        #region Constructors

        public UpdateCIDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(UpdateCIDateDifferenceRuleConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // Both operand strings are serialized afresh from the command alone, using the same
            // layout the create handler builds. This means every subtraction setting, the
            // threshold and the time unit must be present in the request. Unlike on creation,
            // ConditionType is not set on this object.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new DateDifferenceLeftArgumentConditionParams()
                {
                    LeftSubstractionAttributeId = request.LeftSubstractionAttributeId,
                    LeftSubstractionAttributeDateTimeNow = request.LeftSubstractionAttributeDateTimeNow,
                    RightSubstractionAttributeId = request.RightSubstractionAttributeId,
                    RightSubstractionAttributeDateTimeNow = request.RightSubstractionAttributeDateTimeNow
                }),
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new DateDifferenceRightArgumentConditionParams()
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                }),
                RuleId = request.RuleId
            };

            // Returns the inherited update overload's result. No parent condition details are
            // passed when updating.
            return await Handle(entity, cancellationToken);
        }

        #endregion Methods
    }
}
