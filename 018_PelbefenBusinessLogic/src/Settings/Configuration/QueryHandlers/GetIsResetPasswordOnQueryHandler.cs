/*
 * Reports whether IsResetPasswordOn is enabled for one DralaDex, as a one-item bool list with
 * status OK. A request without a DralaDexId is given the Id of the last item from
 * DralaDexRepository.GetAllAsync on a system context. The handler then reads the setting from a
 * horizon context for that id.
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
    public class GetIsResetPasswordOnQueryHandler : IRequestHandler<GetIsResetPasswordOnQuery, ICommandResult>
    {
        private readonly DAOContextFactory factory;

        public GetIsResetPasswordOnQueryHandler(DAOContextFactory factory)
        {
            this.factory = factory;
        }

        public async Task<ICommandResult> Handle(GetIsResetPasswordOnQuery request, CancellationToken cancellationToken)
        {
            if (!request.DralaDexId.HasValue)
            {
                using var systemContext = this.factory.CreateContextForSystem();
                request.DralaDexId = (await systemContext.DralaDexRepository.GetAllAsync()).Data.Last().Id;
            }
            // The cast cannot fail here because the branch above fills in a missing id.
            using var horizonContext = factory.CreateContextForHorizon((Guid)request.DralaDexId);
            var config = (await horizonContext.Configuration.GetByKey(ConfigurationKey.IsResetPasswordOn)).Data;
            if (config.Count == 0)
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { false } };
            }
            // Only the exact string "1" means true.
            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { config[0].Value == "1" } };
        }
    }
}
