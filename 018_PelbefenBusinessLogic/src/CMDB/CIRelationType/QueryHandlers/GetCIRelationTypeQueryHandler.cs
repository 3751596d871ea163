/*
 * Returns a single CI relation type by id as a DTO whose name and inverse name are translated into
 * the calling user's language. Before fetching, the handler adds both translations' Entries to the
 * request's includes, so the texts are loaded with the entity. The result is then converted item
 * by item, with AutoMapper producing the DTO and the two translated fields filled afterwards.
 */
namespace Pelbefen.BusinessLogic.CMDB.CIRelationType.QueryHandlers;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;

using DataAccess.Core.Repositories.Common;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

public class GetCIRelationTypeQueryHandler(DAOContext context, IMapper mapper)
    : GetQueryHandler<GetCIRelationTypeQuery, CIRelationType>(context, mapper)
{
    protected override IReadDAORepository<CIRelationType> GetReadDAORepository()
    {
        return _context.CIRelationTypesRepository;
    }

    public override async Task<ICommandResult> Handle(GetCIRelationTypeQuery request, CancellationToken cancellationToken)
    {
        // Add navigation properties to be loaded
        request.AddWith(nameof(CIRelationType.Name) + ".Entries");
        request.AddWith(nameof(CIRelationType.InverseName) + ".Entries");

        // The request itself is passed as the data query, so the includes added above apply to
        // this load.
        var result = await GetReadDAORepository().GetAsync(request.Id, request);

        return new CommandResult(result.Convert(x =>
        {
            var dto =  mapper.Map<CIRelationTypeDto>(x);
            // The null-conditional chain leaves the translated field null when the entity or its
            // translation is missing, instead of throwing.
            dto.NameTranslated = x?.Name?.GetText(this._context.UserLanguage);
            dto.InverseNameTranslated = x?.InverseName?.GetText(this._context.UserLanguage);
            return dto;
        }));
    }
}
