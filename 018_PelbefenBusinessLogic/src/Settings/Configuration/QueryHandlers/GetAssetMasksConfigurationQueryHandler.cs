/*
 * Gathers three asset-related settings into a single AssetMaskConfigurationDto, which is returned
 * in a one-element list with status OK. The settings are AssetMask, AssetNameValueMask and
 * AllowedUserAccountsWithAdministrativePrivilegesMaskList, and each is read by its own key lookup.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAssetMasksConfigurationQueryHandler : IRequestHandler<GetAssetMasksConfigurationQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetAssetMasksConfigurationQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetAssetMasksConfigurationQuery request, CancellationToken cancellationToken)
    {
        // The three lookups run one after another on the same context. Each result is a list, and
        // its first entry, if there is one, supplies the value.
        var assetMask = (await context.Configuration.GetByKey(ConfigurationKey.AssetMask)).Data;
        var assetNameValueMask = (await context.Configuration.GetByKey(ConfigurationKey.AssetNameValueMask)).Data;
        var allowedUserAccountsWithAdministrativePrivilegesMaskList = (await context.Configuration.GetByKey(ConfigurationKey.AllowedUserAccountsWithAdministrativePrivilegesMaskList)).Data;
        var result = new List<AssetMaskConfigurationDto>{new()
        {
            // A missing key gives an empty string for the two mask fields. For the administrator
            // accounts list it gives the fixed pattern .\Administrator:*, so that field has a
            // value even when nothing is stored.
            AssetMask = assetMask.Any() ? assetMask[0].Value : "",
            AssetNameValueMask = assetNameValueMask.Any() ? assetNameValueMask[0].Value : "",
            AllowedUserAccountsWithAdministrativePrivilegesMaskList = allowedUserAccountsWithAdministrativePrivilegesMaskList.Any() ? allowedUserAccountsWithAdministrativePrivilegesMaskList[0].Value : @".\Administrator:*"
        }};

        return new CommandResult { Data = result, CommandStatus = ResultStatus.OK };
    }
}
