/*
 * Returns the AssetMask configuration value as a one-element string array. It uses the first
 * stored entry, or an empty string when the key has no entry, and the status is OK either way.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAssetMaskQueryHandler : IRequestHandler<GetAssetMaskQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetAssetMaskQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetAssetMaskQuery request, CancellationToken cancellationToken)
    {
        var configurations = (await context.Configuration.GetByKey(ConfigurationKey.AssetMask)).Data;

        if (configurations.Count == 0)
            return new CommandResult { Data = new[] {""}, CommandStatus = ResultStatus.OK };

        // Any entries for the key after the first are ignored.
        return new CommandResult { Data = new[] {configurations[0].Value}, CommandStatus = ResultStatus.OK };
    }
}
