/*
 * Creates a CI date-difference rule condition. The left operand holds, as JSON, the two date
 * settings to subtract. The right operand holds, as JSON, the threshold and time unit that the
 * difference is compared against using the command's operator. The finished
 * RuleConditionDefinition is then handed to the inherited creation logic together with the parent
 * condition id and result.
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
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    public class CreateCIDateDifferenceRuleConditionCommandHandler : CreateConditionCommandHandler<CreateCIDateDifferenceRuleConditionCommand>
    {
        #region Constructors

        public CreateCIDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(CreateCIDateDifferenceRuleConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // Newtonsoft serializes each operand into a string property. For each side of the
            // subtraction the command supplies both an attribute id and a DateTimeNow setting, and
            // all four go into the left-operand JSON unchanged.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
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
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIDateDifference
            };

            // The entity carries no parent link itself. The parent condition id and the parent's
            // result are passed separately to the inherited Handle overload, and its
            // ICommandResult is returned.
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

        #endregion Methods
    }
}
