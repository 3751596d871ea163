/*
 * Moves one action within a rule by handing the rule, action and condition IDs and the
 * DirectionFoward flag to HelpdeskRuleService.MoveAction. This handler makes no existence checks.
 * It returns OK with no payload once the service call has completed, and any exception from the
 * service propagates instead.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionRelation.Commands
{
    public class MoveActionCommandHandler : IRequestHandler<MoveActionCommand, ICommandResult>
    {
        private readonly DAOContext context;
        public MoveActionCommandHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(MoveActionCommand request, CancellationToken cancellationToken)
        {
            var service = new HelpdeskRuleService(context);
            await service.MoveAction(request.RuleId, request.ActionId, request.ConditionId, request.DirectionFoward);
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
