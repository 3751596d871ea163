/*
 * Queues a rule for execution by adding a ScheduledRuleQueue entry instead of running it right
 * away. The override replaces the base create logic with its own entity construction and commit.
 * GetCRUDDAORepository still names the queue repository for the base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.CommandHandlers
{
    public class ScheduleRuleCommandHandler : CreateCommandHandler<ScheduleRuleCommand, ScheduledRuleQueue>
    {
        public ScheduleRuleCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<ScheduledRuleQueue> GetCRUDDAORepository()
        {
            return _context.ScheduledRuleQueueRepository;
        }

        public override async Task<ICommandResult> Handle(ScheduleRuleCommand request, CancellationToken cancellationToken)
        {
            // Both dates come from separate DateTime.Now calls, in local time, so the execution
            // date is effectively "now". The Id is a fresh Guid, DralaDexId is taken from the
            // context, and Status starts at 0.
            var entity = new ScheduledRuleQueue
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                RuleId = request.RuleId,
                CreateDate = DateTime.Now,
                ScheduledExecutionDate = DateTime.Now,
                Status = 0,
            };

            await _context.ScheduledRuleQueueRepository.AddAsync(entity);

            // The add is only persisted once CommitAsync completes, so the queue entry exists
            // after this await.
            await _context.CommitAsync();

            // The result carries the rule's ID, not the new queue entry's Id.
            return new CommandResult(request.RuleId);
        }
    }
}
