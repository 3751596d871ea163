/*
 * Answers list queries for asset attribute values, filtering them by asset when an asset id is
 * given. Without an asset id, the generic list handler does the work. With one, a dedicated
 * repository method does the work and the result is wrapped in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetAttributeValue.QueryHandlers
{
    public class GetAssetAttributeValuesListQueryHandler : GetListQueryHandler<GetAssetAttributeValuesListQuery,
                                                                           Domain.Entities.AssetManagement.Assets.AssetAttributeValue,
                                                                           AttributeValueDto
    >, IRequestHandler<GetAssetAttributeValuesListQuery, ICommandResult>
    {
        public GetAssetAttributeValuesListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetAttributeValue> GetReadDAORepository() => _context.AssetAttributeValueRepository;
        /// <summary>
        /// Chooses between two paths on the optional AssetId. The query object itself goes to the
        /// repository in both cases.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetAssetAttributeValuesListQuery request, CancellationToken cancellationToken)
        {
            if (request.AssetId.HasValue)
            {
                // GetAllForAssetAsync gets the asset id and the whole request, so any other query
                // settings on the request reach the repository too.
                return new CommandResult(await _context.AssetAttributeValueRepository.GetAllForAssetAsync(request.AssetId.Value, request));
            } else
            {
                // No asset id means no asset filter, and the inherited list handling runs
                // unchanged.
                return await base.Handle(request, cancellationToken);
            }
        }
    }
}
