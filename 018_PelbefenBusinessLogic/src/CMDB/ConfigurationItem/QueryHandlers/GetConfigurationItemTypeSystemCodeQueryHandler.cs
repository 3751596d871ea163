/*
 * Returns a configuration item's type system code as the single element of an OK result.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers;

public class GetConfigurationItemTypeSystemCodeQueryHandler(DAOContext context) : IRequestHandler<GetConfigurationItemTypeSystemCodeQuery, ICommandResult>
{
    private readonly DAOContext context = context;

    /// <summary>
    /// The result is OK even if the repository yields null or an empty code.
    /// </summary>
    public async Task<ICommandResult> Handle(GetConfigurationItemTypeSystemCodeQuery request, CancellationToken cancellationToken) =>
        new CommandResult { Data = new List<object> { await context.ConfigurationItemRepository.GetConfigurationItemTypeSystemCode(request.Id) }, CommandStatus = Pelbefen.Utilities.ResultStatus.OK };
}
