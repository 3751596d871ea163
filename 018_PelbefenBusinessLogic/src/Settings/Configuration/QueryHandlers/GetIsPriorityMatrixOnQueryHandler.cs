/*
 * Reads the IsPriorityMatrixOn setting from the injected context and returns it as a one-item bool
 * list with status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetIsPriorityMatrixOnQueryHandler : IRequestHandler<GetIsPriorityMatrixOnQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIsPriorityMatrixOnQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIsPriorityMatrixOnQuery request, CancellationToken cancellationToken)
        {
            var config = (await context.Configuration.GetByKey(ConfigurationKey.IsPriorityMatrixOn)).Data;
            // A missing entry reports false.
            if (config.Count == 0)
            {
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { false } };
            }
            // This flag is compared with bool.TrueString, so only the exact text "True" is true.
            // "1", which other settings here use for true, gives false.
            return new CommandResult() { CommandStatus = Utilities.ResultStatus.OK, Data = new List<bool>() { config[0].Value == bool.TrueString } };
        }
    }
}
