/*
 * Shared base for every SLA condition create handler. Each subclass turns its command into an
 * SLACondition and calls the Handle overload here. That overload stamps a new Id and the context's
 * DralaDexId, places the condition after the others with the same action type, adds it through the
 * SLA condition repository and commits. The result carries the new Id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;
using System.Linq;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    /// <summary>
    /// TCommand is limited to CreateConditionCommand types, and the entity type is fixed to
    /// SLACondition.
    /// </summary>
    public abstract class CreateSLAConditionCommandHandler<TCommand> : CreateCommandHandler<TCommand, Domain.Entities.HelpDesk.SLACondition>
    where TCommand : CreateConditionCommand
    {
        public CreateSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.SLACondition> GetCRUDDAORepository()
        {
            return _context.SLAConditionRepository;
        }

        /// <summary>
        /// Any Id set by a subclass is overwritten, because a fresh Guid is assigned on every call.
        /// </summary>
        public async Task<ICommandResult> Handle(Domain.Entities.HelpDesk.SLACondition condition, CancellationToken cancellationToken)
        {
            condition.Id = Guid.NewGuid();
            // Ties the condition to the context's DralaDexId, so subclasses never need to set
            // it.
            condition.DralaDexId = this._context.DralaDexId;

            // ActionType is nullable; GetValueOrDefault passes the type's default when it is null.
            // The last row returned for that action type is taken as the current maximum.
            var maxOrderSlaCondition = (await this._context.SLAConditionRepository.GetAll(condition.ActionType.GetValueOrDefault())).Data.LastOrDefault();
            // With no existing rows the index is 1; if the last row has OrderIndex 4, the new
            // condition gets 5.
            condition.OrderIndex = maxOrderSlaCondition == null ? 1 : ++maxOrderSlaCondition.OrderIndex;
            
            // Adding before CommitAsync means the row is written only when the commit succeeds.
            await GetCRUDDAORepository().AddAsync(condition);
            await this._context.CommitAsync();
            return new CommandResult(condition.Id);

        }

    }
}
