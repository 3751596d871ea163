/*
 * Updates an existing workflow condition from a command that carries a searched phrase and the
 * ValuesSeparatedSemicolons flag. Handle packs both into an IssueSubjectConditionParams object. It
 * serializes that object as JSON into RightOperandValue of a detached WorkflowCondition, along
 * with the command's name, operator and expectation settings. The base handler's Handle overload
 * then loads the stored condition by Id, overwrites its fields and commits.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkflowConditions.CommandHandlers
{
    using WorkflowCondition = Pelbefen.Domain.Entities.HelpDesk.Workflows.WorkflowCondition;
    public class UpdateIssueTextFieldConditionCommandHandler :
        UpdateWorkflowConditionCommandHandler<UpdateIssueTextFieldWorkflowConditionCommand>
    {
        public UpdateIssueTextFieldConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueTextFieldWorkflowConditionCommand request, CancellationToken cancellationToken)
        {
            // This object is only a carrier of new values and is never saved itself; the base
            // copies its fields onto the tracked row it loads.
            var conditionDao = new WorkflowCondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(
                    new IssueSubjectConditionParams
                    {
                        SearchedPhrase = request.SearchedPhrase,
                        ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons
                    }),
                PendingForExpectedResult = request.PendingForExpectedResult,
                ExpectedResult = request.ExpectedResult,
                PeriodicCheckEnabled = request.PeriodicCheckEnabled
            };
            // The result is NotFound when request.Id matches no stored condition; otherwise it
            // holds the updated condition's Id.
            return await Handle(conditionDao, request, cancellationToken);
        }
    }
}
