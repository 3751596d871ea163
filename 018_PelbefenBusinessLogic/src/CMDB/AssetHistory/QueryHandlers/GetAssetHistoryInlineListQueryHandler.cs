/*
 * Returns the inline history list for one asset. The request's AssetId and the request itself go
 * to the history repository's GetAllForAssetInline, and the result is wrapped unchanged in a
 * CommandResult.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetHistory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetHistory.QueryHandlers
{
    public class GetAssetHistoryInlineListQueryHandler : GetListQueryHandler<GetAssetHistoryInlineListQuery, Pelbefen.Domain.Entities.AssetManagement.Assets.AssetHistory>
    {
        public GetAssetHistoryInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Required by the GetListQueryHandler base. Handle below calls AssetHistoryRepository
        /// directly rather than going through this method.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.AssetManagement.Assets.AssetHistory> GetReadDAORepository() => this._context.AssetHistoryRepository;
        public override async Task<ICommandResult> Handle(GetAssetHistoryInlineListQuery request, CancellationToken cancellationToken)
        {
            var result = await this._context.AssetHistoryRepository.GetAllForAssetInline((Guid)request.AssetId, request);

            return new CommandResult(result);
        }
    }
}
