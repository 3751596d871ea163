/*
 * Creates an issue type condition. The left operand is the constant "IssueType.Id", the selected
 * type IDs are serialized to JSON as the right operand, and the type is fixed to IssueType. The
 * definition, parent condition ID and parent result go to the inherited Handle overload, and its
 * result is returned unchanged.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueTypeConditionCommandHandler : CreateConditionCommandHandler<CreateIssueTypeRuleConditionCommand>
    {
        public CreateIssueTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueTypeRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The command carries no field name. Only its name, operator, type IDs, rule ID and
            // parent link reach the stored definition, and the IDs are not checked.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = "IssueType.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams
                {
                    IssueTypeIds = request.IssueTypeIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
