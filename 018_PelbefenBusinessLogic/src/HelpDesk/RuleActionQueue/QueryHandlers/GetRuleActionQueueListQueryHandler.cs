/*
 * Lists rule action queue entries, either all of them or only those for one action code. The base
 * list handler is wired to the queue repository, but Handle replaces its path entirely and never
 * calls base.Handle.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionQueue.QueryHandlers
{
    public class GetRuleActionQueueListQueryHandler : GetListQueryHandler<GetRuleActionQueueListQuery, Domain.Entities.HelpDesk.RuleActionQueue>
    {
        public GetRuleActionQueueListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleActionQueue> GetReadDAORepository()
        {
            return _context.RuleActionQueueRepository;
        }
        public override async Task<ICommandResult> Handle(GetRuleActionQueueListQuery request, CancellationToken cancellationToken)
        {
            // Without an ActionCode, every entry comes from GetAllAsync and no other request field
            // is used. With one, the whole request goes to GetAllForActionCode along with the
            // code.
            if(!request.ActionCode.HasValue)
            {
                return new CommandResult(await _context.RuleActionQueueRepository.GetAllAsync());
            }
            return new CommandResult(await _context.RuleActionQueueRepository.GetAllForActionCode(request.ActionCode.Value, request));
        }
    }
}
