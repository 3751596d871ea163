/*
 * Writes a fixed set of agent desktop configuration values into the configuration store. Each key
 * is looked up. If a row exists, the first stored row for that key is overwritten with the seed
 * value; otherwise a new row is added. All edits and additions are saved by one commit at the end.
 * Running the seeder again therefore resets these keys to the values listed here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class AgentDesktopConfigurationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {

        // The dictionary is filled through the indexer, so a repeated key would keep its last
        // value instead of throwing. true.ToString() and false.ToString() store "True" and
        // "False". Keys mapped to null get a configuration row whose Value is null.
        Dictionary<string, string> data = new Dictionary<string, string>()
        {
            ["AgentGeneralConnectionServerPingInterval"] = "5",
            ["AgentGeneralUIEnabled"] = true.ToString(),
            ["AgentGeneralUIStartupNotification"] = true.ToString(),
            ["AgentGeneralServiceProcessKillPrevention"] = false.ToString(),
            ["AgentGeneralServiceUninstallPrevention"] = false.ToString(),
            ["AgentGeneralServiceTurnOffPrevention"] = false.ToString(),
            ["AgentGeneralWorktimeAutomaticRestartEnabled"] = false.ToString(),
            ["AgentGeneralWorktimeAutomaticRestartInterval"] = null,
            ["AgentGeneralWorktimeAutomaticRestartTime"] = null,
            ["AgentGeneralWorktimeAutomaticShutdownEnabled"] = false.ToString(),
            ["AgentGeneralWorktimeAutomaticShutdownInterval"] = null,
            ["AgentGeneralWorktimeAutomaticShutdownTime"] = null,
            ["AgentGeneralDiagnosticsDebugMode"] = false.ToString(),

            ["AgentManagementHardwareScanInterval"] = "5",
            ["AgentManagementHardwareScanTime"] = null,
            ["AgentManagementSoftwareScanInterval"] = "5",
            ["AgentManagementSoftwareScanTime"] = null,
            ["AgentManagementFileScanEnabled"] = true.ToString(),
            ["AgentManagementFileScanInterval"] = "5",
            ["AgentManagementFileScanTime"] = null,
            ["AgentManagementFileScanMask"] = "*.mp3;*.avi;*.gif",
            ["AgentManagementProcessScanEnabled"] = true.ToString(),
            ["AgentManagementProcessScanInterval"] = "15",
            ["AgentManagementProcessScanBlackList"] = null,
            ["AgentManagementSystemResourcesScanInterval"] = "5",

            ["AgentServiceDeskDesktopIconEnabled"] = true.ToString(),
            ["AgentServiceDeskAddress"] = null,
            ["AgentServiceDeskDesktopIconName"] = "Pelbefen Servicedesk",
            ["AgentServiceDeskDesktopIconAutoLogin"] = false.ToString(),

            ["AgentRemoteManagementDesktopPreviewEnabled"] = true.ToString(),
            ["AgentRemoteManagementDesktopPreviewConfirmation"] = true.ToString(),
            ["AgentRemoteManagementRemoteDesktopEnabled"] = true.ToString(),
            ["AgentRemoteManagementRemoteDesktopConfirmation"] = true.ToString(),
            ["AgentRemoteManagementVNCShowIcon"] = false.ToString(),
            ["AgentRemoteManagementFileTransferEnabled"] = true.ToString(),
            ["AgentRemoteManagementFileTransferConfirmation"] = true.ToString(),
            ["AgentRemoteManagementRemoteCommandLineEnabled"] = true.ToString(),
            ["AgentRemoteManagementMsiInstallationEnabled"] = true.ToString(),
            ["AgentRemoteManagementMsiInstallationConfirmation"] = true.ToString(),

            ["AgentGeneralChatEnabled"] = true.ToString(),

            ["AgentRemoteManagementIAmtVProPassword"] = null,
            ["AgentRemoteManagementIAmtVProBiosPassword"] = null,
        };

        // Deconstructing each KeyValuePair gives the configuration key and its seed value.
        foreach (var (key, value) in data)
        {
            var config = await context.Configuration.GetByKey(key);

            // The null-conditional check treats a null Data list the same as an empty one, so in
            // both cases a new row is added for the key.
            if (config.Data?.Any() == true)
            {
                // Only the first matching row is updated, and any other rows with the same key
                // keep their values. The existing value is replaced even when the seed value is
                // null.
                config.Data[0].Value = value;
                await context.Configuration.EditAsync(config.Data[0]);
            }
            else
            {
                var newConfig = new Configuration
                {
                    Key = key,
                    Value = value
                };
                await context.Configuration.AddAsync(newConfig);
            }
        }

        // Nothing is saved before this call, so all the edits and additions from the loop are
        // committed together.
        await context.CommitAsync();
    }
}
