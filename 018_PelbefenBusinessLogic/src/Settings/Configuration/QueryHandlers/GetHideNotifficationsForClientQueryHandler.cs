/*
 * Reads the HideNotifficationsForClient setting from the injected context and returns it as a
 * one-item bool list with status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetHideNotifficationsForClientQueryHandler : IRequestHandler<GetHideNotifficationsForClientQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetHideNotifficationsForClientQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetHideNotifficationsForClientQuery request, CancellationToken cancellationToken)
        {
            var config = (await context.Configuration.GetByKey(ConfigurationKey.HideNotifficationsForClient)).Data;
            // A missing entry reports false.
            if (config.Count == 0)
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { false } };
            }
            // Only the first entry counts, and only the exact string "1" means true; "True" or
            // "true" gives false.
            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { config[0].Value == "1" } };
        }
    }
}
