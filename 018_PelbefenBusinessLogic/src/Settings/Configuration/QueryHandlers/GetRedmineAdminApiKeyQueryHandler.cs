/*
 * Returns the stored Redmine admin API key, read from the injected data context, as a one-element
 * OK result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Utilities;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetRedmineAdminApiKeyQueryHandler : IRequestHandler<GetRedmineAdminApiKeyQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly DAOContextFactory factory;


    public GetRedmineAdminApiKeyQueryHandler(DAOContext context, DAOContextFactory factory)
    {
        this.context = context;
        this.factory = factory;
    }

    public async Task<ICommandResult> Handle(GetRedmineAdminApiKeyQuery request, CancellationToken cancellationToken)
    {

        // The key is read only from the injected context, and the contents of the request are not
        // used.
        var dataAccessResult = await context.Configuration.GetByKey(ConfigurationKey.RedmineAdminApiKey);

        // If the lookup result, its data or its first row is missing, the array holds a single
        // null and the status is still OK.
        return new CommandResult
        {
            Data = new[] {dataAccessResult?.Data?.FirstOrDefault()?.Value},
            CommandStatus = ResultStatus.OK
        };
    }
}
