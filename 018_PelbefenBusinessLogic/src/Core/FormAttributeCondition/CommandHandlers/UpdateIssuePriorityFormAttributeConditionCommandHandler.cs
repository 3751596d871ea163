/*
 * Turns an issue-priority condition update into a FormAttributeCondition entity and hands it to
 * the shared update logic of UpdateFormAttributeConditionCommandHandler.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.Domain.Entities.Forms;
using FormAttributeCondition = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    using Pelbefen.Domain.Entities.Forms;
    /// <summary>
    /// Command handler for updating an issue priority rule condition.
    /// </summary>
    public class UpdateIssuePriorityFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateIssuePriorityFormAttributeConditionCommand>
    {
        public UpdateIssuePriorityFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(UpdateIssuePriorityFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // Only Id, Name, Operator and RightOperandValue are set here; ConditionType,
            // LeftOperandValue and FormAttributeId keep their defaults on this entity. The right
            // operand is the Newtonsoft.Json form of IssuePriorityConditionParams carrying the
            // request's IssuePriorityIds.
            FormAttributeCondition entity = new()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssuePriorityConditionParams
                {
                    IssuePriorityIds = request.IssuePriorityIds
                }),
            };

            // The base Handle overload that takes an entity does the update; this method only
            // builds its input.
            return Handle(entity, cancellationToken);
        }
    }
}
