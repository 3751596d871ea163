/*
 * Lists protocol relations for the user portal, filtered by the calling user's protocol data
 * access level. It fetches the access level the same way as the general protocol list, but calls
 * the portal query GetAllUserPortalProtocols.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{
    /// <summary>
    /// Declared internal, so only its own assembly can refer to it.
    /// </summary>
    internal class GetUserPortalProtocolListQueryHandler : GetListQueryHandler<GetUserPortalProtocolListQuery, ProtocolRelation>
    {
        /// <summary>
        /// Provides the protocol data access level for each portal list query.
        /// </summary>
        private readonly UserConditionalGroupService conditionalService;

        public GetUserPortalProtocolListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
        }

        protected override IReadDAORepository<ProtocolRelation> GetReadDAORepository()
        {
            return _context.ProtocolRepository;
        }

        public override async Task<ICommandResult> Handle(GetUserPortalProtocolListQuery request, CancellationToken cancellationToken)
        {
            // The access level is fetched first because it is passed into the repository query.
            var accessLevel = await conditionalService.GetProtocolDataAccessLevel();
            // Uses the portal-specific repository query, not GetAllProtocols.
            var protocols = await _context.ProtocolRepository.GetAllUserPortalProtocols(request, accessLevel);
            return new CommandResult(protocols);
        }

    }

}
