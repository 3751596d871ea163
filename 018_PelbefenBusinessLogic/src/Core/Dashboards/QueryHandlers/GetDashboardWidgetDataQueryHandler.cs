/*
 * Loads the widget definition with the request's id and picks the injected WidgetHandler whose
 * WidgetTypeName equals the definition's Type. That handler's GetData receives the definition's
 * Parameters. Its output is serialized to a JSON string and returned in a WidgetDataDto. A new
 * widget type needs a WidgetHandler with a matching name among the injected handlers.
 */
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.Core.Dashboards;
using Pelbefen.Web.DTO.Core.Dashboards.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Core.Dashboards.QueryHandlers;

public class GetDashboardWidgetDataQueryHandler : IRequestHandler<GetDashboardWidgetDataQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly IEnumerable<WidgetHandler> widgetHandlers;

    public GetDashboardWidgetDataQueryHandler(DAOContext context, IEnumerable<WidgetHandler> widgetHandlers)
    {
        this.context = context;
        this.widgetHandlers = widgetHandlers;
    }

    public async Task<ICommandResult> Handle(GetDashboardWidgetDataQuery request, CancellationToken cancellationToken)
    {
        var widgetDefinition = await context.WidgetDefinitionRepository.GetAsync(request.Id);
        var definition = widgetDefinition.Data[0];
        // If two handlers share a WidgetTypeName, the first in enumeration order is used.
        var widgetHandler = widgetHandlers.FirstOrDefault(c => c.WidgetTypeName == definition.Type);
        var data = widgetHandler.GetData(definition.Parameters);
        // The client receives JSON text in Data rather than a structured object, serialized with
        // Newtonsoft's default settings.
        var result = JsonConvert.SerializeObject(data);
        return new CommandResult(new DataAccessResult<WidgetDataDto>(new WidgetDataDto()
        {
            Data = result
        }));
    }
}
