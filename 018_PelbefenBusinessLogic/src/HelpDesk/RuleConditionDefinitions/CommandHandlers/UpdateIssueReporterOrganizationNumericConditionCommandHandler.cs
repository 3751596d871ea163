/*
 * Updates a numeric condition on a reporter organization attribute. It loads the attribute
 * definition to build a left operand of the form name plus "(Numeric)" and serializes the
 * threshold as NumericConditionParams into the right operand. It then passes the model, with
 * RuleId and the command's operator, to the inherited Handle overload.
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
    UpdateIssueReporterOrganizationNumericConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueReporterOrganizationNumericConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueReporterOrganizationNumericConditionCommand request,
        CancellationToken cancellationToken)
    {
        // A null LeftOperandAttributeId throws on .Value, and an unknown id leaves a null that
        // throws when Name is read.
        var attributeDefinition = (await _context.AttributeDefinitionDAORepository.GetAsync(
            request.LeftOperandAttributeId!.Value)).Data!.FirstOrDefault()!;
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            LeftOperandValue = attributeDefinition.Name + "(Numeric)",
            LeftOperandAttributeId = request.LeftOperandAttributeId,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new NumericConditionParams()
            {
                ThresholdValue = request.ThresholdValue
            }),
            RuleId = request.RuleId
        };

        return await Handle(model, cancellationToken);
    }
}
