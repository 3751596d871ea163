/*
 * Lists configuration items whose type is a given base type or one of its descendants, filtered by
 * the caller's data access level and the query's own options.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers;

public class GetConfigurationItemWithBaseTypeQueryHandler(DAOContext daoContext, UserConditionalGroupService conditionalService) : IRequestHandler<GetConfigurationItemWithBaseTypeQuery, ICommandResult>
{
    private readonly DAOContext daoContext = daoContext;
    private readonly UserConditionalGroupService conditionalService = conditionalService;

    public async Task<ICommandResult> Handle(GetConfigurationItemWithBaseTypeQuery request, CancellationToken cancellationToken)
    {
        // The user's access level is passed to the repository, which applies it to the item list.
        var userDataAccess = await conditionalService.GetConfigurationItemDataAccessLevel(false);

        // Descendant types whose AwailableForAssetCI equals Asset are dropped, and the base type
        // is always added; the cast throws if BaseCiTypeId is null.
        var citypeIds =
            daoContext.AssetCITypesRepository.GetChildsRecuresive((Guid)request.BaseCiTypeId!).Data.Where(x => x.AwailableForAssetCI != (int)Pelbefen.Shared.AssetCIType.Asset).Select(c => c.Id).Append((Guid)request.BaseCiTypeId).ToList();

        return new CommandResult(await daoContext.ConfigurationItemRepository.GetAllWithCITypeAttributeValues(citypeIds, userDataAccess, request));
    }
}
