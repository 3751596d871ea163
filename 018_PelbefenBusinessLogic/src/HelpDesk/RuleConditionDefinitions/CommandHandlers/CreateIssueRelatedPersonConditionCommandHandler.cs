/*
 * Creates a condition on a person linked to an issue: its author, reporter, observer or assignee.
 * The field name from the command becomes the left operand and also picks the condition type
 * through GetConditionType. The person ids and the IsNotAssigned flag are serialized together to
 * JSON as the right operand. The entity goes, with the parent condition id and parent result, to
 * the inherited Handle overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueRelatedPersonConditionCommandHandler : CreateConditionCommandHandler<CreateIssueRelatedPersonRuleConditionCommand>
    {
        public CreateIssueRelatedPersonConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands.CreateIssueRelatedPersonRuleConditionCommand request, CancellationToken cancellationToken)
        {

            var entity = new RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneePersonsConditionParams()
                {
                    PersonIds = request.PersonIds,
                    IsNotAssigned = request.IsNotAssigned
                }),
                RuleId = request.RuleId,
                ConditionType = (int)GetConditionType(request.FieldName),
            };

            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

        /// <summary>
        /// Maps a field name to a condition type by ordinal, case-sensitive substring checks, in
        /// the order author, reporter, observer. The first match wins, and anything else, including
        /// an empty string, falls back to IssueAssignee. For example, "IssueReporter.Id" gives
        /// IssueReporter, while "issueReporter" with a lower-case i gives IssueAssignee. A null
        /// name throws NullReferenceException.
        /// </summary>
        private Pelbefen.Shared.Helpdesk.RuleConditionType GetConditionType(string fieldName)
        {
            if (fieldName.Contains("IssueAuthor"))
            {
                return Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthor;
            }
            else if (fieldName.Contains("IssueReporter"))
            {
                return Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporter;
            }
            else if (fieldName.Contains("IssueObserver"))
            {
                return Pelbefen.Shared.Helpdesk.RuleConditionType.IssueObserver;
            }
            else
            {
                return Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssignee;
            }
        }
    }
}
