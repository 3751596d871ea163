/*
 * Answers the inline grid query for asset history. It passes the whole request to the asset
 * history repository's GetAllForGrid and wraps whatever comes back in a CommandResult, with no
 * mapping or translation in between.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetHistory.QueryHandlers
{
    public class GetAssetHistoryGridInlineListQueryHandler : IRequestHandler<GetAssetHistoryGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetAssetHistoryGridInlineListQueryHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(GetAssetHistoryGridInlineListQuery request, CancellationToken cancellationToken)
        {
            var result = await context.AssetHistoryRepository.GetAllForGrid(request);

            return new CommandResult(result);
        }
    }
}
