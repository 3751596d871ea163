/*
 * Creates a RuleConditionDefinition from an UpdateIssueCategoryConditionCommand and passes it to
 * the inherited entity-based Handle overload, returning its result unchanged. The IssueCategoryIds
 * list is serialized as IssueCategoryConditionParams into the right operand. RuleId is copied as
 * well.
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
    public class UpdateIssueCategoryConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueCategoryConditionCommand>
    {

        public UpdateIssueCategoryConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueCategoryConditionCommand request, CancellationToken cancellationToken)
        {
            // No left operand is set, so the category ids in RightOperandValue are the whole
            // content of this condition apart from its operator.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams() { IssueCategoryIds = request.IssueCategoryIds }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
