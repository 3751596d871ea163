/*
 * Updates a document status condition by rebuilding its name, operator and selected status ids,
 * then passing the result to UpdateConditionCommandHandler.Handle.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        UpdateDocumentStatusConditionCommandHandler: UpdateConditionCommandHandler<UpdateDocumentStatusConditionCommand>

    {
        public UpdateDocumentStatusConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateDocumentStatusConditionCommand request,
            CancellationToken cancellationToken)
        {
            // No left operand is given, so the base keeps the stored one. The status ids are
            // serialized under DocumentStatusIds, and the unset LeftOperandAttributeId is copied
            // onto the row as null.
            var useCaseResult = new RuleConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DocumentStatusConditionParams
                {
                    DocumentStatusIds = request.DocumentStatusIds
                })
            }; 
            return await Handle(useCaseResult, cancellationToken);

        }
    }
}
