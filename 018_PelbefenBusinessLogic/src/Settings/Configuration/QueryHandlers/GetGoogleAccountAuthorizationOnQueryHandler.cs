/*
 * Reports whether GoogleAccountAuthorization is enabled for one DralaDex, as a one-item bool list
 * with status OK. If the request has no DralaDexId, a system context supplies the Id of the last
 * item from DralaDexRepository.GetAllAsync. That Id is written back into the request before a
 * horizon context for it is opened and the setting is read.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetGoogleAccountAuthorizationOnQueryHandler : IRequestHandler<GetGoogleAccountAuthorizationOnQuery, ICommandResult>
    {
        private readonly DAOContextFactory factory;

        public GetGoogleAccountAuthorizationOnQueryHandler(DAOContextFactory factory)
        {
            this.factory = factory;
        }

        public async Task<ICommandResult> Handle(GetGoogleAccountAuthorizationOnQuery request, CancellationToken cancellationToken)
        {
            if (!request.DralaDexId.HasValue)
            {
                using var systemContext = this.factory.CreateContextForSystem();
                // Last() throws InvalidOperationException if GetAllAsync returns no items.
                request.DralaDexId = (await systemContext.DralaDexRepository.GetAllAsync()).Data.Last().Id;
            }
            using var horizonContext = factory.CreateContextForHorizon((Guid)request.DralaDexId);
            var config = (await horizonContext.Configuration.GetByKey(ConfigurationKey.GoogleAccountAuthorization)).Data;
            if (config.Count == 0)
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { false } };
            }
            // Only the exact string "1" counts as true; "True" gives false here.
            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { config[0].Value == "1" } };
        }
    }
}
