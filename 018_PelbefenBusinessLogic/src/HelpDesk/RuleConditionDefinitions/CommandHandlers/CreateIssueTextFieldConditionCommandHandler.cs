/*
 * Creates a text-search condition on an issue's subject or description. The field name is the left
 * operand. The searched phrase and a flag saying whether it holds semicolon-separated values are
 * serialized to JSON as the right operand. The condition type is chosen from the field name, and
 * the definition is passed with its parent link to the inherited Handle overload.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueTextFieldConditionCommandHandler : CreateConditionCommandHandler<CreateIssueTextFieldRuleConditionCommand>
    {
        public CreateIssueTextFieldConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueTextFieldRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // When ValuesSeparatedSemicolons is set, only leading and trailing semicolons are
            // trimmed, so ";vpn;printer;" becomes "vpn;printer", while inner empty entries as in
            // "a;;b" remain. A FieldName containing "IssueSubject" gives IssueSubject; any other
            // name gives IssueDescription. A null FieldName, or a null phrase with the flag set,
            // throws.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueSubjectConditionParams
                {
                    SearchedPhrase = request.ValuesSeparatedSemicolons ? request.SearchedPhrase.Trim(';') : request.SearchedPhrase,
                    ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
                }),
                RuleId = request.RuleId,
                ConditionType = request.FieldName.Contains("IssueSubject") ? (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSubject : (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDescription
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
