/*
 * Turns a CI type condition command into a FormDefinitionCondition entity. It then passes the
 * entity to the base handler's Handle(condition) overload, which assigns the id and DralaDexId,
 * adds the entity and commits.
 */
using Pelbefen.Shared.Helpdesk;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.Others;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers
{
    public class CreateCITypeFormConditionCommandHandler : CreateFormDefinitionConditionCommandHandler<
        CreateCITypeFormConditionCommand>
    {
        public CreateCITypeFormConditionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateCITypeFormConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Domain.Entities.Forms.FormDefinitionCondition
            {
                Name = request.Name,
                LeftOperandValue = "CIType.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new { request.CITypeIds }),
                ConditionType = (int)RuleConditionType.CIType,
                FormDefinitionId = request.FormDefinitionId
            };
            return await Handle(condition, cancellationToken);
        }
    }
}
