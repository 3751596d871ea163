/*
 * Lists CI relation types as DTOs with their names and inverse names translated into the calling
 * user's language. Both translations' Entries are added to the request's includes. When the query
 * carries a SystemAssetCiTypeCode, a repository method that filters by that code is used;
 * otherwise the generic GetAllAsync runs. Each entity is then mapped the same way as in the
 * single-item handler.
 */
namespace Pelbefen.BusinessLogic.CMDB.CIRelationType.QueryHandlers;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;

using DataAccess.Core.Repositories.Common;

using MediatR;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

public class GetCIRelationTypesListQueryHandler(DAOContext context, IMapper mapper)
    : GetListQueryHandler<GetCIRelationTypesListQuery, CIRelationType>(context, mapper),
        IRequestHandler<GetCIRelationTypesListQuery, ICommandResult>
{
    protected override IReadDAORepository<CIRelationType> GetReadDAORepository()
    {
        return _context.CIRelationTypesRepository;
    }

    public override async Task<ICommandResult> Handle(GetCIRelationTypesListQuery request, CancellationToken cancellationToken)
    {
        // Add navigation properties to be loaded
        request.AddWith(nameof(CIRelationType.Name) + ".Entries");
        request.AddWith(nameof(CIRelationType.InverseName) + ".Entries");

        // Every branch below assigns this variable, so the null-forgiving initial value is never
        // read.
        DataAccess.Core.Helpers.DataAccessResult<CIRelationType> result = null!;

        // Both calls take the request as their data query, so the added includes apply whichever
        // branch runs.
        if (request.SystemAssetCiTypeCode.HasValue)
        {
            result = await _context.CIRelationTypesRepository.GetAllBySystemAssetCiTypeCodeAsync(request.SystemAssetCiTypeCode.Value, request);
        }
        else
        {
            result = await this.GetReadDAORepository().GetAllAsync(request);
        }

        // Convert maps every returned entity; a translated field stays null when its translation
        // is absent.
        return new CommandResult(result.Convert(x =>
        {
            var dto =  mapper.Map<CIRelationTypeDto>(x);
            dto.NameTranslated = x?.Name?.GetText(this._context.UserLanguage);
            dto.InverseNameTranslated = x?.InverseName?.GetText(this._context.UserLanguage);
            return dto;
        }));
    }
}
