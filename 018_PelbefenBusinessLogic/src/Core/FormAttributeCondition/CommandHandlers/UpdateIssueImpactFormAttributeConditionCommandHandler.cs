/*
 * Updates an issue-impact form attribute condition. Handle builds an entity holding only the id,
 * name, operator and the selected impact ids serialized to JSON. It leaves the condition type,
 * left operand and attribute id unset, and returns the task from the base update handler's entity
 * overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using WebDomain = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    public class UpdateIssueImpactFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateIssueImpactFormAttributeConditionCommand>
    {
        public UpdateIssueImpactFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        public override Task<ICommandResult> Handle(UpdateIssueImpactFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            var fac = new WebDomain()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueImpactConditionParams() { IssueImpactIds = request.IssueImpactIds })
            };

            return Handle(fac, cancellationToken);
        }
    }
}
