/*
 * Returns the list of asset states as DTOs, with each name resolved into the calling user's
 * language. Handle asks the repository for the name's translation entries and fetches all states
 * according to the includeDisabled flag. It then maps each entity before wrapping the converted
 * result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState;
using Pelbefen.Web.DTO.CMDB.AssetState.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Task = System.Threading.Tasks.Task;

namespace Pelbefen.BusinessLogic.CMDB.AssetState.QueryHandlers;

/// <summary>
/// CI state ListQuery handler. Handles listing of all CI states and entriesresolution through web API.
/// </summary>
public class GetAssetStateListQueryHandler : GetListQueryHandler<GetAssetStateListQuery, Domain.Entities.CMDB.AssetState.AssetState>, IRequestHandler<GetAssetStateListQuery, ICommandResult>
{
    /// <summary>
    /// Constructor of GetAssetStateListQueryHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    public GetAssetStateListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <inheritdoc />
    protected override IReadDAORepository<Domain.Entities.CMDB.AssetState.AssetState> GetReadDAORepository() => _context.AssetStateRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(GetAssetStateListQuery request, CancellationToken cancellationToken)
    {
        // Requests the name translation entries with each state so that GetText below has text to
        // resolve.
        request.AddWith("Name.Entries");
        // The request's includeDisabled flag decides whether disabled states are part of the list.
        var dataAccessResult = await _context.AssetStateRepository.GetAllAsync(request, request.includeDisabled);
        return new CommandResult(dataAccessResult.Convert(x =>
        {
            var dto = mapper.Map<AssetStateDto>(x);
            // A state with no Name gets a null NameTranslated instead of an exception, because of
            // the null-conditional access.
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return dto;
        }));
    }
}
