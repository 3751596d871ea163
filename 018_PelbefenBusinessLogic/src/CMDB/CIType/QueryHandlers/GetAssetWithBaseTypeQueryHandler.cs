/*
 * Returns the assets whose CI type is the given base type or one of the types the repository
 * returns as its children, limited by the calling user's asset access levels. The type ids are
 * gathered first, then passed to the asset query with the user id and levels.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIType.QueryHandlers;

public class GetAssetWithBaseTypeQueryHandler : IRequestHandler<GetAssetWithBaseTypeQuery, ICommandResult>
{
    private readonly DAOContext daoContext;
    private readonly ICallingUserService userService;
    private readonly UserConditionalGroupService conditionalService;
    public GetAssetWithBaseTypeQueryHandler(DAOContext daoContext, ICallingUserService userService, UserConditionalGroupService conditionalService)
    {
        this.daoContext = daoContext;
        this.userService = userService;
        this.conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetAssetWithBaseTypeQuery request, CancellationToken cancellationToken)
    {

        // Fetches the caller's asset data access levels, which the asset query uses along with the
        // user id.
        var levels = await conditionalService.GetAssetDataAccessLevel(false);

        // The base type id is appended after its children, so a base B with children C1 and C2
        // gives [C1, C2, B].
        List<Guid> ids = daoContext.AssetCITypesRepository.GetChildsRecuresive(request.BaseCiTypeId.Value).Data.Select(c => c.Id).Append(request.BaseCiTypeId.Value).ToList();

        // The request is passed with the type ids.
        return new CommandResult(

            await daoContext.AssetRepository.GetAllForCITypesAsync(ids, request, userService.UserId, levels)
            );
    }
}
