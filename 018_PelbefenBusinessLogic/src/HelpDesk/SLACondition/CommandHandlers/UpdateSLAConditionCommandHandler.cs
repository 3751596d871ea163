/*
 * Generic base for SLA condition update handlers. Each subclass builds a detached SLACondition
 * from its command and calls Handle(condition). That method loads the stored condition by id
 * through the SLA condition repository, copies the editable fields onto it, saves the edit and
 * commits the context. A NotFound result is returned when no stored condition matches the id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class UpdateSLAConditionCommandHandler<TCommand> : UpdateCommandHandler<TCommand, Pelbefen.Domain.Entities.HelpDesk.SLACondition>
    where TCommand : UpdateConditionCommand
    {
        public UpdateSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Both the base handler and Handle below get the SLA condition repository through this
        /// override.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.SLACondition> GetCRUDDAORepository() => _context.SLAConditionRepository;
        public async Task<ICommandResult> Handle(Pelbefen.Domain.Entities.HelpDesk.SLACondition condition, CancellationToken cancellationToken)
        {
            // The includes listed by the base handler are passed on, so the loaded entity carries
            // the same related data as in other update paths.
            var query = new DataQuery
            {
                With = AdditionalIncludes.ToList()
            };

            var result = await GetCRUDDAORepository().GetAsync(condition.Id, query);
            // The lookup returns a collection; only its first element is used, and an empty result
            // counts as not found.
            var conditionDao = result.Data.FirstOrDefault();

            if (conditionDao is null)
                return new CommandResult { CommandStatus = Utilities.ResultStatus.NotFound };

            conditionDao.Name = condition.Name;
            conditionDao.Operator = condition.Operator;
            conditionDao.RightOperandValue = condition.RightOperandValue;
            // Only LeftOperandValue is merged: null keeps the stored value. Every other field is
            // overwritten, even when the incoming value is null.
            conditionDao.LeftOperandValue = condition.LeftOperandValue ?? conditionDao.LeftOperandValue;
            conditionDao.LeftOperandAttributeId = condition.LeftOperandAttributeId;

            await GetCRUDDAORepository().EditAsync(conditionDao);
            // The edit and any other pending changes on the shared context are written together by
            // this commit.
            await _context.CommitAsync();

            // On success the result carries the id of the updated condition.
            return new CommandResult(conditionDao.Id);
        }
    }
}
