/*
 * Turns an issue-status condition update into a FormAttributeCondition entity and hands it to the
 * shared update logic of UpdateFormAttributeConditionCommandHandler.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.Domain.Entities.Forms;
using FormAttributeCondition = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    using Pelbefen.Domain.Entities.Forms;
    /// <summary>
    /// Command handler for updating an issue status rule condition.
    /// </summary>
    public class UpdateIssueStatusFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateIssueStatusFormAttributeConditionCommand>
    {
        public UpdateIssueStatusFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(UpdateIssueStatusFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // Only Id, Name, Operator and RightOperandValue are set; ConditionType,
            // LeftOperandValue and FormAttributeId keep their defaults here. The right operand is
            // the JSON form of IssueStatusConditionParams holding the request's IssueStatusIds.
            FormAttributeCondition entity = new()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueStatusConditionParams
                {
                    IssueStatusIds = request.IssueStatusIds
                }),
            };

            // The entity-taking Handle in the base class performs the update; the command itself
            // is not passed on.
            return Handle(entity, cancellationToken);
        }
    }
}
