/*
 * Builds a condition that tests a document's status against a list of status ids. The handler
 * serializes those ids as the right operand and gives the entity to the base Handle overload,
 * along with the parent condition id and parent result. No lookup is done first, so ids that match
 * no status are stored as sent.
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
    public class CreateDocumentStatusRuleConditionCommandHandler : CreateConditionCommandHandler<CreateDocumentStatusRuleConditionCommand>
    {
        public CreateDocumentStatusRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateDocumentStatusRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is the fixed path "DocumentStatus.Id" and LeftOperandAttributeId is
            // not assigned, so this condition is tied to no attribute definition.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "DocumentStatus.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DocumentStatusConditionParams()
                {
                    DocumentStatusIds = request.DocumentStatusIds
                }),
                RuleId = request.RuleId,
                ConditionType = 91
            };

            // The base overload's result is returned unchanged as this command's result.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
