/*
 * Turns a CI relation type condition command into a FormDefinitionCondition entity. It then passes
 * the entity to the shared Handle(condition) of the base handler, which assigns the id and
 * DralaDexId and commits.
 */
using Pelbefen.Shared.Helpdesk;
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.Others;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.CommandHandlers
{
    public class CreateCIRelationTypeFormConditionCommandHandler : CreateFormDefinitionConditionCommandHandler<
        CreateCIRelationTypeFormConditionCommand>
    {
        public CreateCIRelationTypeFormConditionCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }
        public override async Task<ICommandResult> Handle(CreateCIRelationTypeFormConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Domain.Entities.Forms.FormDefinitionCondition
            {
                Name = request.Name,
                LeftOperandValue = "CIRelationType.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new { request.CIRelationTypeIds }),
                ConditionType = (int)RuleConditionType.CIRelationType,
                FormDefinitionId = request.FormDefinitionId
            };
            return await Handle(condition, cancellationToken);
        }
    }
}
