/*
 * Rebuilds an exists-document-to-person-relation condition from its update command. Unlike the
 * id-list conditions, the request data sits mainly in LeftOperandValue:
 * PersonAssignToIssueInContext and DocumentTypeId are serialized there through
 * ExistsDocumentToPersonRelationConditionParams. The right operand only wraps ResultValue. The
 * entity, keyed by the request's Id, goes to the inherited update Handle.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateExistsDocumentToPersonRelationConditionCommandHandler : UpdateWorkflowConditionCommandHandler<UpdateExistsDocumentToPersonRelationWorkflowConditionCommand>
    {
        public UpdateExistsDocumentToPersonRelationConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The operator is always "IS" whatever the request holds; the right operand is the JSON
        /// {"ResultValue": ResultValue}, as the create handler writes it and the evaluator reads it.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateExistsDocumentToPersonRelationWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // Both operands are serialized at this point, so LeftOperandValue is JSON text rather
            // than a field path. WorkflowId, ConditionKind and ConditionType are not set on this
            // object and stay at their defaults.
            var condition = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                LeftOperandValue = JsonConvert.SerializeObject(new ExistsDocumentToPersonRelationConditionParams()
                {
                    PersonAssignToIssueInContext = request.PersonAssignToIssueInContext,
                    DocumentTypeId = request.DocumentTypeId,
                }),
                Operator = "IS",
                RightOperandValue = JsonConvert.SerializeObject(new { ResultValue = request.ResultValue }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled,
            };

            return await Handle(condition, request, cancellationToken);
        }
    }
}
