/*
 * Creates a condition on reporter parameters. The command's field name is the left operand, and
 * its Values are serialized to JSON as the right operand, with the type fixed to
 * IssueReporterParams. The definition, parent condition ID and parent result go to the inherited
 * Handle overload, whose result is returned unchanged.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueReporterParamsRuleConditionCommandHandler : CreateConditionCommandHandler<CreateIssueReporterParamsRuleConditionCommand>
    {
        public CreateIssueReporterParamsRuleConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueReporterParamsRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // Nothing is checked here. FieldName, Operator and Values are stored as given, and
            // with Newtonsoft's default settings a null Values is written as JSON null.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueReporterParamsConditionParams
                {
                    Values = request.Values
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterParams
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }
    }
}
