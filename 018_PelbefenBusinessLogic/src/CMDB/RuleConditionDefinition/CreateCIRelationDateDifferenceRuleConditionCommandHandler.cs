/*
 * Creates a CI relation date-difference rule condition. The command's four subtraction settings
 * become the left operand as JSON, and the threshold and time unit become the right operand as
 * JSON. The name, operator and rule id are copied across. The resulting RuleConditionDefinition
 * goes to the inherited creation handler together with the parent condition id and result.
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
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    public class CreateCIRelationDateDifferenceRuleConditionCommandHandler : CreateConditionCommandHandler<CreateCIRelationDateDifferenceRuleConditionCommand>
    {
        #region Constructors

        public CreateCIRelationDateDifferenceRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(CreateCIRelationDateDifferenceRuleConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // Apart from the ConditionType value, the entity is built exactly as for the plain CI
            // date-difference condition. Both kinds therefore share the same operand JSON layout,
            // and only the type code, cast from the enum to int, tells them apart.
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
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationDateDifference
            };

            // The parent condition id and the parent's result travel beside the entity rather than
            // inside it. The inherited overload's ICommandResult is returned unchanged.
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

        #endregion Methods
    }
}
