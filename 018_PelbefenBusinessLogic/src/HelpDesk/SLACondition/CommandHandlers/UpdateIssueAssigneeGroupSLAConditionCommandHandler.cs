/*
 * Updates an SLA condition on the issue's assignee group. Handle builds a partial SLACondition
 * from the command's Id, Name and Operator. It serializes the group IDs and the IsNotAssigned flag
 * together into IssueAssigneeGroupConditionParams and passes the entity to the Handle overload of
 * UpdateSLAConditionCommandHandler.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public  class UpdateIssueAssigneeGroupSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueAssigneeGroupSLAConditionCommand>
    {

        public UpdateIssueAssigneeGroupSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
        {

        }
        /// <summary>
        /// This override is not async; it returns the base overload's task directly, so exceptions
        /// thrown while building the entity surface synchronously.
        /// </summary>
        public override Task<ICommandResult> Handle(UpdateIssueAssigneeGroupSLAConditionCommand request, CancellationToken cancellationToken)
        {

            var condition = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueAssigneeGroupConditionParams
                {
                    UserAssigneeGroupIds = request.UserAssigneeGroupIds,
                    IsNotAssigned = request.IsNotAssigned
                })
            };

            return Handle(condition, cancellationToken);

        }

    }

}
