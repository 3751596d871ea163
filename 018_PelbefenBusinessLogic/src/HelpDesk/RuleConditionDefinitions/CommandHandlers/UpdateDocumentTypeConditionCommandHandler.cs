/*
 * Builds a RuleConditionDefinition from an UpdateDocumentTypeConditionCommand and hands it to the
 * inherited Handle overload that takes an entity, returning that overload's result unchanged. Only
 * Id, Name, Operator and a JSON right operand are filled in; no left operand or RuleId is copied
 * from the request.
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
    public class UpdateDocumentTypeConditionCommandHandler : UpdateConditionCommandHandler<UpdateDocumentTypeConditionCommand>
    {

        public UpdateDocumentTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateDocumentTypeConditionCommand request, CancellationToken cancellationToken)
        {
            // The DocumentTypeIds list is kept only inside the JSON written to RightOperandValue,
            // so reading it back means deserializing DocumentTypeConditionParams.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DocumentTypeConditionParams() { DocumentTypeIds = request.DocumentTypeIds })
            };
            // Because the argument is a RuleConditionDefinition rather than the command type, this
            // call binds to the base class's entity overload and not back to this override.
            return (await Handle(entity, cancellationToken));
        }
    }
}
