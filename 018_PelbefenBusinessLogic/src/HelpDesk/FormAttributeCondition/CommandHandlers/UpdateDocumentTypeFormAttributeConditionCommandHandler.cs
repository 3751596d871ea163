/*
 * Turns an update command for a document-type condition into a condition entity and passes it to
 * the inherited entity overload of Handle, which loads, copies and commits. The command's document
 * type ids are wrapped in DocumentTypeConditionParams and stored as a JSON string in the right
 * operand value.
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
    public class UpdateDocumentTypeFormAttributeConditionCommandHandler :
        UpdateFormAttributeConditionCommandHandler<UpdateDocumentTypeFormAttributeConditionCommand>
    {
        public UpdateDocumentTypeFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(UpdateDocumentTypeFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // Left operand value and attribute id stay null here, so the base keeps whatever the
            // stored condition already has for them.
            Pelbefen.Domain.Entities.Forms.FormAttributeCondition condition = new()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new DocumentTypeConditionParams { DocumentTypeIds = request.DocumentTypeIds }),
            };
            return Handle(condition, cancellationToken);
        }
    }
}
