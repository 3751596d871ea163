/*
 * Converts an issue category condition update into a condition entity and lets the inherited
 * entity overload of Handle apply it. The right operand value becomes the JSON form of
 * IssueCategoryConditionParams holding the command's category ids. Name and operator come straight
 * from the command and overwrite the stored ones.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers
{
    public class UpdateIssueCategoryFormAttributeConditionCommandHandler :
        UpdateFormAttributeConditionCommandHandler<UpdateIssueCategoryFormAttributeConditionCommand>
    {
        public UpdateIssueCategoryFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(UpdateIssueCategoryFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // Only the id, name, operator and right operand are filled; the unset left operand
            // fields are null, which the base treats as keeping the stored value.
            Pelbefen.Domain.Entities.Forms.FormAttributeCondition condition = new()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams { IssueCategoryIds = request.IssueCategoryIds }),
            };
            return Handle(condition, cancellationToken);
        }
    }
}
