/*
 * Creates a rule condition that checks a document's department. The single Department value from
 * the command is wrapped in DocumentDepartmentConditionParams and serialized with Json.NET into
 * the right operand. The left operand is the fixed text "DocumentDepartment". Creation, including
 * the parent condition link data, is delegated to the inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class CreateDocumentDepartmentConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateDocumentDepartmentRuleConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateDocumentDepartmentRuleConditionCommand request, CancellationToken cancellationToken)
    {
        // Name, operator and rule ID come from the request. The condition type is the
        // DocumentDepartment enum member cast to int for storage.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "DocumentDepartment",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new DocumentDepartmentConditionParams()
            {
	            Department = request.Department
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentDepartment
        };

        // The parent condition ID and parent result are passed separately from the entity, and the
        // base overload's result is returned as it is.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
