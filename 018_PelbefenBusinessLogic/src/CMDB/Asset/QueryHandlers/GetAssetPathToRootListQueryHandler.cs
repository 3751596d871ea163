/*
 * Answers a path-to-root search for assets: the search text goes to the asset repository's
 * GetSearchPathToRoot, and the returned data is placed in a CommandResult marked OK. No access
 * levels or calling user are applied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetPathToRootListQueryHandler(DAOContext context, IMapper mapper)
    : GetListQueryHandler<GetAssetPathToRootListQuery, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository() => _context.AssetRepository;

    public override async Task<ICommandResult> Handle(GetAssetPathToRootListQuery request, CancellationToken cancellationToken)
    {
        var data = await _context.AssetRepository.GetSearchPathToRoot(request.Search);
        // Built with an object initializer instead of the data constructor used elsewhere;
        // CommandStatus is set to OK whatever the data holds, empty included.
        return new CommandResult()
        {
            Data = data,
            CommandStatus = ResultStatus.OK
        };
    }
}
