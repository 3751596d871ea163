/*
 * Builds the activation payloads handed to the mobile agent and app. GenerateStandardCode reads
 * the server URL and agent credentials from stored configuration. It adds the calling user's
 * identity and the context's DralaDexId, serializes the result to JSON and encrypts it with
 * CODE_CRYPTOGRAPHY_PASSWORD. The device-owner and KME generators embed that encrypted text in
 * larger JSON documents, and the work-profile generator returns it unchanged.
 * GenerateAppConfigurationCode encrypts a smaller payload with the same key, while
 * GenerateApkUrlCode returns a plain download URL.
 */
using Pelbefen.Web.DTO.AgentsInventory;
namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using System;
using System.Threading.Tasks;

public class MobileConfigurationCodeGenerator
{
    /// <summary>
    /// Key passed to Cryptography.AES128_Encrypt by both encrypting generators, so whatever reads
    /// their output must decrypt with this same value; changing it changes every code produced
    /// afterwards.
    /// </summary>
    public const string CODE_CRYPTOGRAPHY_PASSWORD = "<code-cryptography-password>";

    private DAOContext context;
    private ICallingUserService callingUserService;

    public MobileConfigurationCodeGenerator(DAOContext context, ICallingUserService callingUserService)
    {
        this.context = context;
        this.callingUserService = callingUserService;
    }

    /// <summary>
    /// Payload behind the standard code; JsonConvert writes each property under its C# name, so
    /// renaming one changes the JSON the receiving side reads.
    /// </summary>
    public class MobileAgentConfiguration
    {
        public int ActivationType { get; set; }
        public string? ServerURL { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? ResetPasswordToken { get; set; }
        public Guid? UserIdentityId { get; set; }

        public Guid? DralaDexId { get; set; }
    }

    /// <summary>
    /// Smaller payload for GenerateAppConfigurationCode: only the server address and DralaDexId,
    /// with no credentials or user identity.
    /// </summary>
    public class MobileAppConfiguration
    {
        public string? ServerURL { get; set; }

        public Guid? DralaDexId { get; set; }
    }

    /// <summary>
    /// With no argument, activationType is the enum's default value 0. Each lookup passes an empty
    /// string as its fallback, so a missing key becomes an empty field in the payload rather than
    /// an error.
    /// </summary>
    public async Task<string> GenerateStandardCode(AgentActivationType activationType = default)
    {
        var webApiBaseURL = await context.Configuration.GetValueByKey(ConfigurationKey.WebApiBaseURL, "");
        var userName = await context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentLogin, "");
        var password = await context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentPassword, "");
        var resetPasswordToken = await context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentResetPasswordToken, "");

        // UserIdentityId is taken from the calling user at generation time, so codes generated by
        // different users carry different payloads.
        var configuration = new MobileAgentConfiguration { ActivationType = (int)activationType, ServerURL = webApiBaseURL, UserName = userName, Password = password, ResetPasswordToken = resetPasswordToken, UserIdentityId = this.callingUserService.IdentityId, DralaDexId = context.DralaDexId };

        return Cryptography.AES128_Encrypt(JsonConvert.SerializeObject(configuration), CODE_CRYPTOGRAPHY_PASSWORD);
    }


    // https://source.android.com/docs/devices/admin/provision?hl=pl
    // https://developer.android.com/19_r2.0.1/reference/android/app/admin/DevicePolicyManager#ACTION_PROVISION_MANAGED_DEVICE

    public async Task<string> GenerateDeviceOwnerCode(bool simplified)
    {
        // The version code selects which agent package file the provisioning JSON points the
        // device to; the second argument is the fallback for a key with no value.
        var versionCode = await this.context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentCurrentVersionCode, "1108");
        var locale = await this.context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentRegisterCodeLocale, "pl_PL");
        var timeZone = await this.context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentRegisterCodeTimeZone, "Europe/Warsaw");
        // systemAppsEnabled is inserted below without quotes, so the stored value must itself be a
        // JSON literal such as true or false or the document will not parse. locale and timeZone
        // are quoted but not escaped, so they must not contain quote characters.
        var systemAppsEnabled = await this.context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentRegisterCodeSystemAppsEnabled, "true");

        var base64 = await GenerateStandardCode(AgentActivationType.DeviceOwner);

        if(simplified)
        {
            // Simplified variant: same provisioning keys, but the admin extras bundle carries an
            // empty data value, so no encrypted configuration travels with provisioning.
            return $"{{" +
                   $"\"android.app.extra.PROVISIONING_DEVICE_ADMIN_COMPONENT_NAME\": \"pl.com.bravinex.agent/.receiver.admin.DeviceAdminReceiver\"," +
                   $"\"android.app.extra.PROVISIONING_DEVICE_ADMIN_SIGNATURE_CHECKSUM\": \"KsaNl1wkJGxpcgwZFOm5QkNGyo-Hx55gjYc5UUc9Uo0\"," +
                   $"\"android.app.extra.PROVISIONING_DEVICE_ADMIN_PACKAGE_DOWNLOAD_LOCATION\": \"http://file.agent-downloads.example/download/mh/mdm/bravinex.agent.{versionCode}.apk\"," +
                   $"\"android.app.extra.PROVISIONING_LOCALE\": \"{locale}\"," +
                   $"\"android.app.extra.PROVISIONING_TIME_ZONE\": \"{timeZone}\"," +
                   $"\"android.app.extra.PROVISIONING_LEAVE_ALL_SYSTEM_APPS_ENABLED\": {systemAppsEnabled}," +
                   $"\"android.app.extra.PROVISIONING_ADMIN_EXTRAS_BUNDLE\": {{" +
                       $"\"data\": \"\"" +
                   $"}}" +
                $"}}";
        }
        else
        {
            // Full variant: the encrypted standard code fills the data entry of the admin extras
            // bundle, which Android provisioning hands to the device admin component named above.
            // The doubled braces produce literal braces in the interpolated strings.
            return $"{{" +
                       $"\"android.app.extra.PROVISIONING_DEVICE_ADMIN_COMPONENT_NAME\": \"pl.com.bravinex.agent/.receiver.admin.DeviceAdminReceiver\"," +
                       $"\"android.app.extra.PROVISIONING_DEVICE_ADMIN_SIGNATURE_CHECKSUM\": \"KsaNl1wkJGxpcgwZFOm5QkNGyo-Hx55gjYc5UUc9Uo0\"," +
                       $"\"android.app.extra.PROVISIONING_DEVICE_ADMIN_PACKAGE_DOWNLOAD_LOCATION\": \"http://file.agent-downloads.example/download/mh/mdm/bravinex.agent.{versionCode}.apk\"," +
                       $"\"android.app.extra.PROVISIONING_LOCALE\": \"{locale}\"," +
                       $"\"android.app.extra.PROVISIONING_TIME_ZONE\": \"{timeZone}\"," +
                       $"\"android.app.extra.PROVISIONING_LEAVE_ALL_SYSTEM_APPS_ENABLED\": {systemAppsEnabled}," +
                       $"\"android.app.extra.PROVISIONING_ADMIN_EXTRAS_BUNDLE\": {{" +
                           $"\"data\": \"{base64}\"" +
                       $"}}" +
                   $"}}";
        }
    }

    // https://developers.google.com/android/management/provision-work-profile?hl=pl
    // https://source.android.com/docs/devices/admin/provision?hl=pl
    // https://developer.android.com/work/cosu?hl=pl
    public async Task<string> GenerateWorkProfileCode()
    {
        // Work-profile activation needs no provisioning wrapper, so the encrypted code is returned
        // as is, tagged with the WorkProfile activation type.
        return await this.GenerateStandardCode(AgentActivationType.WorkProfile);
    }

    public async Task<string> GenerateKMECode()
    {
        // The DeviceOwner code is wrapped in a one-field object with the same shape as the
        // device-owner extras bundle, but without the provisioning keys.
        var base64 = await GenerateStandardCode(AgentActivationType.DeviceOwner);

        return $"{{" +
                   $"\"data\": \"{base64}\"" +
               $"}}";
    }

    public async Task<string> GenerateAppConfigurationCode()
    {
        var configuration = new MobileAppConfiguration()
        {
            ServerURL = await this.context.Configuration.GetValueByKey(ConfigurationKey.WebApiBaseURL, ""),
            DralaDexId = context.DralaDexId,
        };

        // Encrypted with the same key as the standard code, so the reading side needs only one key
        // for both payload shapes.
        return Cryptography.AES128_Encrypt(JsonConvert.SerializeObject(configuration), CODE_CRYPTOGRAPHY_PASSWORD);
    }

    public async Task<string> GenerateApkUrlCode()
    {
        // The URL is returned in plain text and is not encrypted. It is built by putting the
        // configured version code, or this fallback, into the file name.
        var versionCode = await this.context.Configuration.GetValueByKey(ConfigurationKey.MobileAgentCurrentVersionCode, "1131");
        var url = "https://file.agent-downloads.example/download/mh/mdm/bravinex.agent." + versionCode + ".apk";

        return url;
    }
}
