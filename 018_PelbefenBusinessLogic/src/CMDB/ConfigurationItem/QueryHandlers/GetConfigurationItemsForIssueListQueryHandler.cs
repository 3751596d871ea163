/*
 * Returns the configuration items for the issue in the request. The request and its IssueId are
 * passed unchanged to the repository, and the result is wrapped in a CommandResult with no further
 * processing.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemsForIssueListQueryHandler(DAOContext context) : IRequestHandler<GetConfigurationItemsForIssueListQuery, ICommandResult>
    {
        private readonly DAOContext context = context;

        public async Task<ICommandResult> Handle(GetConfigurationItemsForIssueListQuery request, CancellationToken cancellationToken)
        {
            // The request is passed as a whole, so its query options travel to the repository
            // along with the issue id.
            return new CommandResult(await context.ConfigurationItemRepository.GetAllForIssueAsync(request, request.IssueId));
        }
    }
}
