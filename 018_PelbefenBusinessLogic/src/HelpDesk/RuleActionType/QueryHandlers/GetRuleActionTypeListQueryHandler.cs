/*
 * Lists rule action types. When a module filter is given, it projects them to RuleActionTypeDto
 * with a name translated into the context's user language. Otherwise it falls back to the generic
 * list handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType;
using Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionType.QueryHandlers
{
    public class GetRuleActionTypeListQueryHandler : GetListQueryHandler<GetRuleActionTypeListQuery, Domain.Entities.HelpDesk.RuleActionType>
    {
        public GetRuleActionTypeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleActionType> GetReadDAORepository()
        {
            return _context.RuleActionTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetRuleActionTypeListQuery request, CancellationToken cancellationToken)
        {
            if(request.Module.HasValue)
            {
                // Module is cast to MHModule and BusinessObject is passed through; the third
                // argument is always false on this path.
                var result = await _context.RuleActionTypeRepository.GetAll((MHModule)request.Module.Value, request.BusinessObject, false);
                // Convert maps each entity to the DTO field by field, so a field added to the DTO
                // stays empty here until it is added to this projection.
                return new CommandResult(result.Convert(x => new RuleActionTypeDto
                {
                    Id = x.Id,
                    ActionCode = x.ActionCode,
                    ActionName = x.ActionName,
                    Hidden = x.Hidden,
                    NameId = x.NameId,
                    NameTranslated = x.Name?.GetText(_context.UserLanguage)
                }));
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
