/*
 * Returns the stored value of the WindowsAgentIdentification_Params configuration key as a single
 * string in a one-element array, with status OK.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAgentIdentificationFieldsQueryHandler : IRequestHandler<GetAgentIdentificationFieldsQuery, ICommandResult>
{
    private readonly DAOContext daoContext;

    public GetAgentIdentificationFieldsQueryHandler(DAOContext daoContext)
    {
        this.daoContext = daoContext;
    }

    public async Task<ICommandResult> Handle(GetAgentIdentificationFieldsQuery request, CancellationToken cancellationToken)
    {

        var configuration = await daoContext.Configuration.GetByKey(ConfigurationKey.WindowsAgentIdentification_Params);
        // An empty entry list gives an empty string; otherwise the first entry's value is used,
        // and a null value also becomes an empty string.
        var identificationFields = configuration.Data is { Count: 0 } ? "" : configuration.Data.FirstOrDefault().Value ?? "";


        return new CommandResult
        {
            Data = new[] {identificationFields},
            CommandStatus = ResultStatus.OK
        };
    }
}
