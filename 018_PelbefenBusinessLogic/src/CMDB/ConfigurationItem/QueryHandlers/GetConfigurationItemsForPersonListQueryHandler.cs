/*
 * Returns the configuration items for one person. It first gets the caller's data access level in
 * selection mode, then passes that level to the repository along with the calling user's id and
 * the requested person id. The user service and the conditional service are used through the
 * constructor parameters.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemsForPersonListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService) : IRequestHandler<GetConfigurationItemsForPersonListQuery, ICommandResult>
    {
        private readonly DAOContext context = context;

        public async Task<ICommandResult> Handle(GetConfigurationItemsForPersonListQuery request, CancellationToken cancellationToken)
        {
            // forSelection is true here, whereas the general list handler passes false. That gives
            // this query the access level meant for selection.
            var dataAccessLevel = await conditionalService.GetConfigurationItemDataAccessLevel(forSelection: true);
            // Two ids reach the repository: userService.UserId identifies the caller and
            // request.PersonId identifies whose items are listed.
            return new CommandResult(await context.ConfigurationItemRepository.GetAllForPersonAsync(request, userService.UserId, request.PersonId, dataAccessLevel));
        }
    }
}
