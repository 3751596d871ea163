/*
 * Updates an SLA condition on a boolean attribute. Handle loads the attribute definition named by
 * LeftOperandAttributeId so its name can form the left operand. It builds an SLACondition with a
 * fixed operator and the requested value serialized as BooleanConditionParams, then passes it to
 * the Handle overload of UpdateSLAConditionCommandHandler.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using System;
using System.Threading.Tasks;
using System.Linq;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{

    public class UpdateIssueBitAttributeSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueBitAttributeSLAConditionCommand>
    {

        public UpdateIssueBitAttributeSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
        {

        }

        public override async Task<ICommandResult> Handle(UpdateIssueBitAttributeSLAConditionCommand request, CancellationToken cancellationToken)
        {
            // LeftOperandAttributeId must have a value, since .Value on an empty nullable throws
            // InvalidOperationException.
            var operandAttributeResult = await this._context.AttributeDefinitionDAORepository.GetAsync(request.LeftOperandAttributeId.Value);
            var operandAttribute = operandAttributeResult.Data.FirstOrDefault();

            var condition = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = operandAttribute.Name + "(Boolean)",
                LeftOperandAttributeId = request.LeftOperandAttributeId,
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams
                {
                    Value = request.Value
                })
            };

            return await Handle(condition, cancellationToken);

        }

    }

}
