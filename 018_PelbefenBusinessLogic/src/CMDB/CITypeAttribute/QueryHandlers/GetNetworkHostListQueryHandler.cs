/*
 * Serves the network host list query. When the query carries a network address, hosts come from
 * the NetworkHosts repository's address lookup and are wrapped in a CommandResult. Otherwise the
 * request goes to the inherited list handling, which GetReadDAORepository points at the same
 * repository.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CITypeAttribute.QueryHandlers
{
    public class GetNetworkHostListQueryHandler : GetListQueryHandler<GetNetworkHostListQuery, NetworkHost>, IRequestHandler<GetNetworkHostListQuery, ICommandResult>
    {
        #region Constructors

        public GetNetworkHostListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Override that hands the inherited list handler the NetworkHosts repository, so both
        /// paths read the same data.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<NetworkHost> GetReadDAORepository()
            => this._context.NetworkHosts;

        public override async Task<ICommandResult> Handle(GetNetworkHostListQuery request, CancellationToken cancellationToken)
        {
            // Only a null address selects the general path. Any non-null value takes the address
            // lookup, which also receives the whole query.
            if (request.NetworkAddress is not null)
                return new CommandResult(await _context.NetworkHosts.GetAllForNetworkAddressAsync(request.NetworkAddress, request));

            return await base.Handle(request, cancellationToken);
        }

        #endregion Methods
    }
}
