/*
 * Looks up an attribute id by its name and returns it in a one-item list.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.QueryHandlers;

public class GetAttributeIdByNameQueryHandler : IRequestHandler<GetAttributeIdByNameQuery, ICommandResult>
{

    private readonly DAOContext context;
    public GetAttributeIdByNameQueryHandler(DAOContext context)
    {
        this.context = context;
    }
    public async Task<ICommandResult> Handle(GetAttributeIdByNameQuery request, CancellationToken cancellationToken)
    {
        // The id comes back as a nullable Guid.
        var id = await context.AttributeDefinitionDAORepository.GetAttributeIdByName(request.AttributeName);

        // The status is always OK, even when the id is null.
        return new CommandResult() { Data = new List<Guid?>() { id }, CommandStatus = Utilities.ResultStatus.OK };
    }
}
