/*
 * Returns a list of work log types as DTOs, each with its name resolved into the current user's
 * language. The base list handler's repository hook points at the work log type repository. The
 * query object itself is passed to GetAllAsync as the data query, so whatever it carries reaches
 * the repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkLogType.QueryHandlers;

public class GetWorkLogTypeListQueryHandler : GetListQueryHandler<GetWorkLogTypeListQuery, Domain.Entities.HelpDesk.WorkLogType>, IRequestHandler<GetWorkLogTypeListQuery, ICommandResult>
{
    public GetWorkLogTypeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.WorkLogType> GetReadDAORepository()
    {
        return _context.WorkLogTypeRepository;
    }

    public override async Task<ICommandResult> Handle(GetWorkLogTypeListQuery request, CancellationToken cancellationToken)
    {
        // Name.Entries is added to the query's includes so that GetText below has the translation
        // entries to choose from.
        request.AddWith(nameof(Domain.Entities.HelpDesk.WorkLogType.Name) + ".Entries");
        var result = await GetReadDAORepository().GetAllAsync(request);
        var dtoResult = result.Convert(x => 
        { 
            var dto = mapper.Map<WorkLogTypeDto>(x) ;
            // A null Name yields a null NameTranslated rather than an exception.
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage); 
            return dto;
        });

        return new CommandResult(dtoResult);
    }
}
