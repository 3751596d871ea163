/*
 * Builds a RuleConditionDefinition from an UpdateIssueAuthorEmailConditionCommand and passes it to
 * the inherited entity-based Handle overload, returning that result. The list of author emails is
 * serialized as IssueAuthorEmailConditionParams into the right operand. RuleId is also taken from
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
    public class UpdateIssueAuthorEmailConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAuthorEmailConditionCommand>
    {

        public UpdateIssueAuthorEmailConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueAuthorEmailConditionCommand request, CancellationToken cancellationToken)
        {
            // The left operand is left out. Each email in AuthorEmails ends up in the single JSON
            // string stored in RightOperandValue.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAuthorEmailConditionParams() { AuthorEmails = request.AuthorEmails }),
                RuleId = request.RuleId
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
