/*
 * Holds two asset history handlers on the same repository. GetAssetHistoryQueryHandler, an
 * internal list handler, returns the history of one asset and refuses requests without an AssetId.
 * GetAssetHistoryQueryListHandler only names the repository and leaves the single-record lookup to
 * the GetQueryHandler base.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.AssetHistory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetHistory.QueryHandlers
{
    internal class GetAssetHistoryQueryHandler : GetListQueryHandler<GetAssetHistoryListQuery, Domain.Entities.AssetManagement.Assets.AssetHistory>
    {
        public GetAssetHistoryQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetHistory> GetReadDAORepository() => this._context.AssetHistoryRepository;
        public override async Task<ICommandResult> Handle(GetAssetHistoryListQuery request, CancellationToken cancellationToken)
        {
            // AssetId is required here. Without it, no repository call is made and the caller gets
            // an InternalServerError result with a fixed message instead of data.
            if (request.AssetId.HasValue)
            {
                var result = await this._context.AssetHistoryRepository.GetAllForAsset(request.AssetId.Value, request);

                return new CommandResult(result);
            }
            else
            {
                return new CommandResult(ResultStatus.InternalServerError, "Parameter AssetId is required.");
            }
        }
    }

    public class GetAssetHistoryQueryListHandler : GetQueryHandler<GetAssetHistoryQuery, Domain.Entities.AssetManagement.Assets.AssetHistory>
    {
        public GetAssetHistoryQueryListHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// This is the only override in the class, so the base Handle performs the lookup.
        /// </summary>
        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetHistory> GetReadDAORepository() => this._context.AssetHistoryRepository;
    }
}
