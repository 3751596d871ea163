/*
 * Fetches one work log type by id and returns it as a DTO whose NameTranslated holds the name in
 * the current user's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkLogType.QueryHandlers;
public class GetWorkLogTypeQueryHandler : GetQueryHandler<GetWorkLogTypeQuery, Domain.Entities.HelpDesk.WorkLogType>
{
    public GetWorkLogTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.WorkLogType> GetReadDAORepository()
    {
        return _context.WorkLogTypeRepository;
    }

    public override async Task<ICommandResult> Handle(GetWorkLogTypeQuery request, CancellationToken cancellationToken)
    {
        // Name.Entries is added to the query's includes before the fetch, as in the list handler,
        // so that GetText has translation entries to read.
        request.AddWith(nameof(Domain.Entities.HelpDesk.WorkLogType.Name) + ".Entries");
        var result = await GetReadDAORepository().GetAsync(request.Id, request);
        // Convert maps the entity inside the result to a DTO; when Name is null, NameTranslated
        // stays null.
        var dtoResult = result.Convert<WorkLogTypeDto>(x =>
        {
            var dto = mapper.Map<WorkLogTypeDto>(x);
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return dto;
        });

        return new CommandResult(dtoResult);
    }
}
