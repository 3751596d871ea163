/*
 * Answers the form attribute list query by narrowing on one request field at a time. It tries
 * ciTypeId first, then SystemCode; otherwise it uses the inherited list handling of the
 * GetListQueryHandler base.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.QueryHandlers
{
    /// <summary>
    /// Lists the form attributes of asset CI types: those of one CI type, those of one system
    /// attribute code, or all.
    /// </summary>
    public class GetAssetCITypeFormAttributeListQueryHandler : GetListQueryHandler<GetAssetCITypeFormAttributeListQuery, AssetCITypeFormAttribute>
    {
        public GetAssetCITypeFormAttributeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The repository supplied to the base class. Both filtered branches in Handle read this
        /// same repository directly.
        /// </summary>
        protected override IReadDAORepository<AssetCITypeFormAttribute> GetReadDAORepository()
        {
            return _context.AssetCITypeFormAttributeRepository;
        }

        public override async Task<ICommandResult> Handle(GetAssetCITypeFormAttributeListQuery request, CancellationToken cancellationToken)
        {
            // ciTypeId is tested first, so a request with both filters is read by CI type and its
            // SystemCode is ignored.
            if (request.ciTypeId != null)
                return new CommandResult(await _context.AssetCITypeFormAttributeRepository.GetAllForCITypeAsync(request.ciTypeId.Value, request));
            if (request.SystemCode != null)
                return new CommandResult(await _context.AssetCITypeFormAttributeRepository.GetBySystemCodeAsync(request.SystemCode.Value, request));
            // When neither filter is set, the request passes unchanged to base.Handle.
            return await base.Handle(request, cancellationToken);
        }
    }
}
