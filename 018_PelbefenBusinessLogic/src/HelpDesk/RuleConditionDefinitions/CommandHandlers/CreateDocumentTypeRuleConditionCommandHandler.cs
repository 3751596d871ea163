/*
 * Builds a condition that tests a document's type against a list of type ids. The handler
 * serializes those ids into the right operand and gives the entity to the base Handle overload
 * together with the parent linkage. No id is checked against stored types before saving.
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
    public class CreateDocumentTypeRuleConditionCommandHandler : CreateConditionCommandHandler<CreateDocumentTypeRuleConditionCommand>
    {
        public CreateDocumentTypeRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateDocumentTypeRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The fixed left path "DocumentType.Id" replaces any attribute reference.
            // ConditionType 29 is the value no other handler in this set writes.
            var dataModel = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "DocumentType.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DocumentTypeConditionParams()
                {
                    DocumentTypeIds = request.DocumentTypeIds
                }),
                RuleId = request.RuleId,
                ConditionType = 29
            };

            // The parent condition id and parent result pass through unchanged, so the base
            // overload decides where the new condition attaches.
            return await Handle(dataModel, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
