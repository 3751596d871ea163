/*
 * Creates a condition on an issue's service company. The field name is the left operand. The
 * organization IDs and the IsNotAssigned flag are serialized together into one JSON object as the
 * right operand. The type is fixed to IssueServiceCompany, and the definition, with the parent
 * condition ID and result, goes to the inherited Handle overload.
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
    public class CreateIssueServiceCompanyConditionCommandHandler : CreateConditionCommandHandler<CreateIssueServiceCompanyRuleConditionCommand>
    {
        public CreateIssueServiceCompanyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueServiceCompanyRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // The ID list and IsNotAssigned are written into the same JSON object and stored as
            // given, with no check that either one is set. For example, IsNotAssigned true with an
            // empty list is accepted.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueServiceCompanyConditionParams
                {
                    OrganizationIds = request.OrganizationIds, 
                    IsNotAssigned = request.IsNotAssigned
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueServiceCompany
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
