/*
 * Loads configuration item diagram data for list views by passing the query's filters straight to
 * the diagram repository. The handler adds no logic of its own beyond wrapping the repository's
 * answer in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemDiagramListDataQueryHandler : IRequestHandler<GetConfigurationItemDiagramListDataQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetConfigurationItemDiagramListDataQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetConfigurationItemDiagramListDataQuery request, CancellationToken cancellationToken)
        {
            // The CI id, owner (the request's user id) and diagram id are passed as named filters.
            // LoadDiagramData decides whether the diagram content is loaded as well.
            var result = await context.ConfigurationItemDiagramRepository.GetCIDiagramDataForListAsync(
                ciId: request.CIId,
                ownerId: request.UserId,
                ciDiagramId: request.CIDiagramId,
                loadData: request.LoadDiagramData);

            return new CommandResult(result);
        }
    }
}
