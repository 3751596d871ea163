/*
 * Builds a RuleConditionDefinition from an UpdateIssueCITypeConditionCommand and hands it to the
 * inherited entity-based Handle overload, returning that result. FieldName becomes the left
 * operand. The ConfigurationItemTypeIds are wrapped in IssueCITypeConditionParams and stored as
 * JSON on the right.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueCITypeConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueCITypeConditionCommand>
    {

        public UpdateIssueCITypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueCITypeConditionCommand request, CancellationToken cancellationToken)
        {
            // RuleId is not set from the request. Only Id, Name, Operator and the two operand
            // strings reach the base overload.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCITypeConditionParams() { ConfigurationItemTypeIds = request.ConfigurationItemTypeIds })
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
