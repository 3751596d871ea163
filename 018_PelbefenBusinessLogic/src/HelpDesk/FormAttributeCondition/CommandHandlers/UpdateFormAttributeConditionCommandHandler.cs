/*
 * Shared update logic for form attribute conditions, with one subclass per command type. Each
 * subclass builds a condition entity from its command and calls the entity overload of Handle.
 * That overload loads the stored condition by id with the base class's AdditionalIncludes, copies
 * the new values onto it, edits it through the repository from GetCRUDDAORepository, and commits
 * the context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers
{
    public class UpdateFormAttributeConditionCommandHandler<TCommand> :
        UpdateCommandHandler<TCommand, Pelbefen.Domain.Entities.Forms.FormAttributeCondition>
        where TCommand : UpdateFormAttributeConditionCommand
    {
        public UpdateFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Forms.FormAttributeCondition> GetCRUDDAORepository()
        {
            return _context.FormAttributeConditionRepository;
        }

        public async Task<ICommandResult> Handle(Pelbefen.Domain.Entities.Forms.FormAttributeCondition condition, CancellationToken cancellationToken)
        {
            DataQuery dataQuery = new DataQuery { With = AdditionalIncludes.ToList() };
            var findCondition = await GetCRUDDAORepository().GetAsync(condition.Id, dataQuery);
            Pelbefen.Domain.Entities.Forms.FormAttributeCondition? conditionDao = findCondition.Data.FirstOrDefault();
            // An unknown id returns NotFound before anything is written.
            if (conditionDao == null)
                return new CommandResult { CommandStatus = Utilities.ResultStatus.NotFound };

            conditionDao.Name = condition.Name;
            conditionDao.Operator = condition.Operator;
            conditionDao.RightOperandValue = condition.RightOperandValue;
            // Name, operator and right operand are always replaced, even by null, while the left
            // operand fields change only when the incoming value is non-null.
            conditionDao.LeftOperandValue = condition.LeftOperandValue ?? conditionDao.LeftOperandValue;
            conditionDao.LeftOperandAttributeId = condition.LeftOperandAttributeId ?? conditionDao.LeftOperandAttributeId;

            await GetCRUDDAORepository().EditAsync(conditionDao);
            await _context.CommitAsync();
            // The returned result carries the stored row's id after the commit.
            return new CommandResult(conditionDao.Id);
        }
    }
}
