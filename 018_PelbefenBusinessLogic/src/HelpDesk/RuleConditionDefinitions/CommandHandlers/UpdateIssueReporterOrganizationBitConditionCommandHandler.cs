/*
 * Updates a yes/no condition on a reporter organization attribute. It loads the attribute
 * definition for LeftOperandAttributeId and builds the left operand from that attribute's name. It
 * fixes the operator to IS and serializes the requested value as BooleanConditionParams into the
 * right operand. The model, with its RuleId, then goes to the inherited Handle overload.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class
    UpdateIssueReporterOrganizationBitConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueReporterOrganizationBitConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationBitConditionCommand request,
        CancellationToken cancellationToken)
    {
        // A null LeftOperandAttributeId throws on .Value. An id with no matching definition leaves
        // a null, which throws when Name is read below.
        var attributeDefinition = (await _context.AttributeDefinitionDAORepository.GetAsync(
            request.LeftOperandAttributeId!.Value)).Data!.FirstOrDefault()!;
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = attributeDefinition.Name + "(Boolean)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = "IS",
            RightOperandValue = JsonConvert.SerializeObject(new BooleanConditionParams()
            {
                Value = request.Value
            }),
            RuleId = request.RuleId
        };

        return await Handle(model, cancellationToken);
    }
}
