/*
 * Converts an UpdateIssueApprovalConditionCommand into a RuleConditionDefinition and delegates to
 * the inherited entity-based Handle overload, passing its result through. The condition carries no
 * parameters of its own. The request's FieldName becomes the left operand, and the right operand
 * is always an empty JSON object.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueApprovalConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueApprovalConditionCommand>
    {

        public UpdateIssueApprovalConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueApprovalConditionCommand request, CancellationToken cancellationToken)
        {
            // SerializeObject(new { }) yields the string "{}", so RightOperandValue holds empty
            // JSON rather than null. RuleId is not copied from the request.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new { }),
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
