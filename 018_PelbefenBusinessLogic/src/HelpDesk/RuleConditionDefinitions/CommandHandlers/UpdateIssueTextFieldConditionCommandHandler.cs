/*
 * Updates a text-field condition. It copies the operator and stores the searched phrase with its
 * semicolon-list flag as IssueSubjectConditionParams JSON in the right operand, then hands the
 * model to the inherited Handle overload.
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
    UpdateIssueTextFieldConditionCommandHandler(DAOContext context, IMapper mapper) : UpdateConditionCommandHandler<UpdateIssueTextFieldConditionCommand>(context, mapper)
{
    public override async Task<ICommandResult> Handle(UpdateIssueTextFieldConditionCommand request,
        CancellationToken cancellationToken)
    {
        var model = new RuleConditionDefinition
        {
            Id = request.Id,
            Name = request.Name,
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new IssueSubjectConditionParams
            {
                SearchedPhrase = request.ValuesSeparatedSemicolons
                    ? request.SearchedPhrase.Trim(';')
                    : request.SearchedPhrase,
                ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
            })
        };

        return await Handle(model, cancellationToken);
    }
}
