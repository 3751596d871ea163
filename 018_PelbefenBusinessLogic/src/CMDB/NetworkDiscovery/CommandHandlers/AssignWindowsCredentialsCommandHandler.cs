/*
 * Assigns one Windows credential to a group of network hosts. It passes the credential id and the
 * host ids to the NetworkHosts repository in a single call.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.NetworkDiscovery.CommandHandlers
{
    public class AssignWindowsCredentialsCommandHandler : IRequestHandler<AssignWindowsCredentialsCommand, object>
    {
        private readonly DAOContext _context;

        public AssignWindowsCredentialsCommandHandler(DAOContext context)
        {
            _context = context;
        }

        public async Task<object> Handle(
            AssignWindowsCredentialsCommand request,
            CancellationToken cancellationToken)
        {
            await _context.NetworkHosts
                .UpdateWindowsCredentials(request.WindowsCredentalsId, request.Ids);
            // Returns true whenever the awaited repository call completes without throwing. The
            // repository's own outcome is not inspected.
            return true;
        }
    }
}
