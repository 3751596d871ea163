/*
 * Builds a work-log-type FormAttributeCondition from the command and passes it to the shared
 * update logic in UpdateFormAttributeConditionCommandHandler. Unlike the priority and status
 * handlers, it also sets the condition type and the left operand and carries the command's
 * FormAttributeId.
 */
using Pelbefen.Shared.Helpdesk;
using System.Linq.Dynamic.Core;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using FormAttributeCondition = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    using Pelbefen.Domain.Entities.Forms;
    /// <summary>
    /// Command handler for updating an issue work log type rule condition.
    /// </summary>
    public class UpdateIssueWorkLogTypeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateIssueWorkLogTypeConditionCommand>
    {
        public UpdateIssueWorkLogTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override Task<ICommandResult> Handle(UpdateIssueWorkLogTypeConditionCommand request, CancellationToken cancellationToken)
        {
            // ConditionType is stored as the int value of RuleConditionType.IssueWorkLogType. The
            // selected work-log-type ids go into RightOperandValue as the JSON form of
            // IssueWorkLogTypeConditionParams, and FormAttributeId comes from the request.
            FormAttributeCondition entity = new()
            {
                Id = request.Id,
                Name = request.Name,
                ConditionType = (int)RuleConditionType.IssueWorkLogType,
                // Treats the operand like an expression that will be compared to the right operand
                LeftOperandValue = "WorkLogType.Id",
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueWorkLogTypeConditionParams
                {
                    WorkLogTypeIds = request.WorkLogTypeIds
                }),
                FormAttributeId = request.FormAttributeId,
            };

            // The entity-taking Handle in the base class performs the update; this method only
            // prepares the entity.
            return Handle(entity, cancellationToken);
        }
    }
}
