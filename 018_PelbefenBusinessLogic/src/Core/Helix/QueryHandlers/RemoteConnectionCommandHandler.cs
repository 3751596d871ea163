/*
 * Asks HelixApiClient for a remote connection id for an agent and action, and attaches details of
 * the calling operator. Those details come from ICallingUserService and the person and user login
 * repositories. A client is created from the DAOContext for each request and disposed afterwards.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Helix.Queries;

namespace Pelbefen.BusinessLogic.Core.Helix.QueryHandlers
{
    public class RemoteConnectionCommandHandler(DAOContext context, IServiceProvider serviceProvider) : IRequestHandler<GetRemoteConnectionIdQuery, ICommandResult>
    {
        private DAOContext context = context;
        /// <summary>
        /// The service is resolved with GetService rather than required. The field is therefore
        /// null when no ICallingUserService is registered, and Handle then sends a null OperatorId
        /// and an empty name and login.
        /// </summary>
        private readonly ICallingUserService? callingUserService = serviceProvider.GetService<ICallingUserService>();
        private readonly IServiceProvider serviceProvider = serviceProvider;

        public async Task<ICommandResult> Handle(GetRemoteConnectionIdQuery request, CancellationToken cancellationToken)
        {
            HelixApiClient.RemoteConnectionParams p = new()
            {
                ITMAgentId = request.ITMAgentId,
                ITMActionName = request.ITMActionName,
                OperatorId = callingUserService?.UserId,
                OperatorFullName = callingUserService != null ? await context.PersonDAORepository.GetPersonFullName(callingUserService.UserId) : string.Empty,
                OperatorUserLogin = callingUserService != null ? await context.UserLoginRepository.GetUserNameById(callingUserService.LoginId) : string.Empty
            };

            var apiClient = await HelixApiClient.CreateDefaultAsync(context);
            // The finally block disposes the client whether or not the call throws, but only if
            // the client implements IDisposable.
            try
            {
                var res = await apiClient.GetRemoteConnectionId(p);
                // The id, which may be null, is returned with status OK as a one-element
                // List<Guid?>.
                return new CommandResult()
                {
                    Data = new List<Guid?>() { res },
                    CommandStatus = Utilities.ResultStatus.OK
                };
            }
            finally
            {
                (apiClient as IDisposable)?.Dispose();
            }
        }
    }
}
