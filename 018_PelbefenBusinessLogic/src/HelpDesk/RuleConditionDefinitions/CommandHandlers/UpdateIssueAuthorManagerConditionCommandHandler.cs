/*
 * Turns an UpdateIssueAuthorManagerConditionCommand into a RuleConditionDefinition and forwards it
 * to the inherited entity-based Handle overload, returning its result. The request's PersonIds are
 * serialized as IssueAuthorManagerConditionParams into the right operand. RuleId is copied from
 * the request.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueAuthorManagerConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAuthorManagerConditionCommand>
    {

        public UpdateIssueAuthorManagerConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueAuthorManagerConditionCommand request, CancellationToken cancellationToken)
        {
            // No left operand is set. The person ids are recoverable only by deserializing
            // RightOperandValue back into IssueAuthorManagerConditionParams.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorManagerConditionParams() { PersonIds = request.PersonIds }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
