/*
 * Maps a department-condition update command onto a condition-definition entity and hands it to
 * the base class's Handle overload. Only the department goes into the JSON right operand. The left
 * operand and the numeric condition type are fixed constants, so the caller cannot change them.
 */
using AutoMapper;
using MediatR;

using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateDocumentDepartmentConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateDocumentDepartmentConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateDocumentDepartmentConditionCommand request, CancellationToken cancellationToken)
    {
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Id = request.Id,
            Name = request.Name,

            LeftOperandValue = "DocumentDepartment",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DocumentDepartmentConditionParams()
            {
                Department = request.Department
            }),
            RuleId = request.RuleId
            ,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentDepartment
        };

        return await Handle(entity, cancellationToken);
    }
}
