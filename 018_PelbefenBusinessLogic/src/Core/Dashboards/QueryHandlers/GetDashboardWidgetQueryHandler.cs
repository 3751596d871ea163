/*
 * Returns one dashboard widget by id straight from the repository's GetWidgetAsync, as the domain
 * entity with no DTO mapping. Its Data is wrapped in a new DataAccessResult inside a
 * CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Core.Dashboards.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Dashboards.QueryHandlers;

public class GetDashboardWidgetQueryHandler : IRequestHandler<GetDashboardWidgetQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetDashboardWidgetQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetDashboardWidgetQuery request, CancellationToken cancellationToken)
    {

        // Only Data is copied from the repository result into the response.
        return new CommandResult(new DataAccessResult<Pelbefen.Domain.Entities.Dashboards.DashboardWidget>((await context.DashboardRepository.GetWidgetAsync(request.Id)).Data));
    }
}
