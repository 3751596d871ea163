/*
 * Returns a configuration item's type id as the single element of an OK result.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers;

public class GetConfigurationItemTypeIdQueryHandler(DAOContext context) : IRequestHandler<GetConfigurationItemTypeIdQuery, ICommandResult>
{
    private readonly DAOContext context = context;

    /// <summary>
    /// The status is set to OK no matter what value the repository gives back.
    /// </summary>
    public async Task<ICommandResult> Handle(GetConfigurationItemTypeIdQuery request, CancellationToken cancellationToken) =>
        new CommandResult { Data = new List<object> { await context.ConfigurationItemRepository.GetConfigurationItemTypeId(request.Id) }, CommandStatus = Pelbefen.Utilities.ResultStatus.OK };
}
