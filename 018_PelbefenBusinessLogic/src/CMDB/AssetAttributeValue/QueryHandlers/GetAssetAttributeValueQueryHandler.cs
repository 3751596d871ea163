/*
 * Answers a single-item query for asset attribute values with the generic get handler, typed so
 * results come back as AttributeValueDto. The only thing this class supplies is the repository the
 * inherited query reads from.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetAttributeValue.QueryHandlers
{
    public class GetAssetAttributeValueQueryHandler : GetQueryHandler<GetAssetAttributeValueQuery,
                                                                       Domain.Entities.AssetManagement.Assets.AssetAttributeValue,
                                                                       AttributeValueDto
    >
    {
        public GetAssetAttributeValueQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// Returns the context's asset attribute value repository as an IReadDAORepository, so the
        /// base handler sees only its read operations.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.AssetAttributeValue> GetReadDAORepository() => _context.AssetAttributeValueRepository;
    }
}
