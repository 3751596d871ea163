/*
 * Returns the schedules of one configuration item straight from the schedule repository, wrapped
 * in a CommandResult. No access level filter is applied, and the repository call runs
 * synchronously inside the async method.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemScheduleQueryHandler(DAOContext daoContext, UserConditionalGroupService conditionalService) : IRequestHandler<GetConfigurationItemScheduleQuery, ICommandResult>
    {
        private readonly DAOContext daoContext = daoContext;
        private readonly UserConditionalGroupService conditionalService = conditionalService;

        public async Task<ICommandResult> Handle(GetConfigurationItemScheduleQuery request, CancellationToken cancellationToken)
        {
            // request.Id must have a value. On a null Id, Nullable.Value throws
            // InvalidOperationException before the repository is called.
            return new CommandResult(daoContext.ConfigurationItemScheduleRepository.GetCISchedules(request.Id!.Value));
        }
    }
}
