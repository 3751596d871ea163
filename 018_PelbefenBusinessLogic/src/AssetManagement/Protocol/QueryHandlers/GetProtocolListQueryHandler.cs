/*
 * Lists protocol relations, filtered by the calling user's protocol data access level. The access
 * level is fetched before the repository query because it is passed into that query along with the
 * request.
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
using System.Threading;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{
    public class GetProtocolListQueryHandler : GetListQueryHandler<GetProtocolListQuery, ProtocolRelation>
    {
        /// <summary>
        /// Provides the protocol data access level applied to every list query.
        /// </summary>
        private readonly UserConditionalGroupService conditionalService;

        public GetProtocolListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
        }

        /// <summary>
        /// Read source for the generic list handler; Handle also queries ProtocolRepository
        /// directly.
        /// </summary>
        protected override IReadDAORepository<ProtocolRelation> GetReadDAORepository()
        {
            return _context.ProtocolRepository;
        }

        public override async Task<ICommandResult> Handle(GetProtocolListQuery request, CancellationToken cancellationToken)
        {
            var accessLevel = await conditionalService.GetProtocolDataAccessLevel();
            // The access level limits which protocols GetAllProtocols returns.
            var protocols = await _context.ProtocolRepository.GetAllProtocols(request, accessLevel);
            return new CommandResult(protocols);
        }

    }

}
