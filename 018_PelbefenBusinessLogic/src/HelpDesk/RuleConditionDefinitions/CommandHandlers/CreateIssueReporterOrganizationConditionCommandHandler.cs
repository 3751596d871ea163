/*
 * Builds a rule condition that matches on the reporter's organization. The command's field name
 * becomes the left operand, and the chosen organization IDs are serialized to JSON as the right
 * operand. The condition type is fixed to IssueReporterOrganization. The finished definition,
 * together with the parent condition ID and parent result, is passed to the inherited Handle
 * overload, and its result is returned as is.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class CreateIssueReporterOrganizationConditionCommandHandler : CreateConditionCommandHandler<CreateIssueReporterOrganizationRuleConditionCommand>
    {
        /// <summary>
        /// The context and mapper are only handed to the base class; this handler keeps no state of
        /// its own.
        /// </summary>
        public CreateIssueReporterOrganizationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(CreateIssueReporterOrganizationRuleConditionCommand request, CancellationToken cancellationToken)
        {
            // No LeftOperandAttributeId is set here, unlike the attribute-based handlers, because
            // the left side is the plain field name taken from the command.
            var source = new RuleConditionDefinition
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueReporterOrganizationConditionParams
                {
                    OrganizationIds = request.OrganizationIds
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganization
            };

            return await Handle(source, request.ParentConditionId, request.ParentConditionResult, cancellationToken);

        }
    }
}
