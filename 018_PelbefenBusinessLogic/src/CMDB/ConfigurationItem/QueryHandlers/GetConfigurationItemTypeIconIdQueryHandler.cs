/*
 * Returns the icon id of a configuration item's type, wrapped as the single element of a result
 * list whose status is OK.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers;

public class GetConfigurationItemTypeIconIdQueryHandler(DAOContext context) : IRequestHandler<GetConfigurationItemTypeIconIdQuery, ICommandResult>
{
    private readonly DAOContext context = context;

    /// <summary>
    /// Nothing here checks for a missing item; whatever the repository returns is wrapped as is.
    /// </summary>
    public async Task<ICommandResult> Handle(GetConfigurationItemTypeIconIdQuery request, CancellationToken cancellationToken) =>
        new CommandResult { Data = new List<object> { await context.ConfigurationItemRepository.GetConfigurationItemTypeIconId(request.ConfigurationItemId) }, CommandStatus = Pelbefen.Utilities.ResultStatus.OK };
}
