/*
 * Returns the work log types under a given parent as DTOs, with translated names and a flag
 * telling whether each one has children of its own.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.WorkLogType.QueryHandlers;

public class GetWorkLogTypeNodeListQueryHandler : GetListQueryHandler<GetWorkLogTypeNodeListQuery, Domain.Entities.HelpDesk.WorkLogType>
{
    public GetWorkLogTypeNodeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.HelpDesk.WorkLogType> GetReadDAORepository()
    {
        return _context.WorkLogTypeRepository;
    }

    public override async Task<ICommandResult> Handle(GetWorkLogTypeNodeListQuery request, CancellationToken cancellationToken)
    {
        // GetAllForParentAsync receives the whole query, so the repository decides from it which
        // parent's children are returned.
        var data = await _context.WorkLogTypeRepository.GetAllForParentAsync(request);
        var dtoResult = data.Convert(x =>
        {
            var dto = mapper.Map<WorkLogTypeDto>(x);
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return dto;
        });

        // HasChilderen is filled with one repository call per returned item, awaited one after
        // another; a page of 20 items costs 20 extra lookups.
        foreach (var item in dtoResult.Data)
        {
            item.HasChilderen = await _context.WorkLogTypeRepository.HasCategoryChildren(item.Id);
        }

        return new CommandResult(dtoResult);
    }
}
