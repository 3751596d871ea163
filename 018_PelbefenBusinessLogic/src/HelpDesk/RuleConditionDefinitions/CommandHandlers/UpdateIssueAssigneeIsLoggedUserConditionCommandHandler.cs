/*
 * Builds a RuleConditionDefinition from an UpdateIssueAssigneeIsLoggedUserConditionCommand and
 * passes it to the inherited entity-based Handle overload, returning its result. Only the name,
 * operator and FieldName vary with the request. The right operand is fixed JSON carrying no
 * request data.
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
    public class UpdateIssueAssigneeIsLoggedUserConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueAssigneeIsLoggedUserConditionCommand>
    {

        public UpdateIssueAssigneeIsLoggedUserConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public async override Task<ICommandResult> Handle(UpdateIssueAssigneeIsLoggedUserConditionCommand request, CancellationToken cancellationToken)
        {
            // IssueAssigneeIsLoggedUserConditionParams is created with an empty initializer, so
            // RightOperandValue holds whatever that type serializes to by default, the same for
            // every request.
            var entity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                LeftOperandValue = request.FieldName,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeIsLoggedUserConditionParams() { })
            };
            return (await Handle(entity, cancellationToken));
        }
    }
}
