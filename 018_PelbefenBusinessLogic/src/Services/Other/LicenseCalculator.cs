/*
 * Reads the stored license, checks asset and configuration-item counts against its limits, and
 * exposes endpoint and service-desk counts and limits. The license is kept encrypted in
 * configuration and is decrypted and deserialized again on every limit lookup. Usage counts come
 * from repository queries. One method gathers all of them into an encrypted record stored under a
 * separate configuration key.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Other;

public class LicenseCalculator
{
    private readonly DAOContext context;

    public LicenseCalculator(DAOContext context)
    {
        this.context = context;
    }
    
    public async Task<PelbefenLicense?> GetLicense()
    {
        // A missing or empty configuration value means there is no license, and null is returned
        // without attempting decryption.
        var licenseConfiguration =
            await context.Configuration.GetValueByKey(ConfigurationKey.License);
        
        if (string.IsNullOrEmpty(licenseConfiguration))
        {
            return null;
        }
        
        var cryptoService = new BravinexCryptoService();
        var decryptedLicenseJson = cryptoService.DecryptLines(licenseConfiguration);
        return JsonConvert.DeserializeObject<PelbefenLicense>(decryptedLicenseJson);
    }
    
    /// <summary>
    /// Returns true when there is no license or the license sets no asset limit. Otherwise the
    /// current total plus the new assets may reach but not exceed the limit: with limit 100 and 95
    /// existing, 5 new (100) is allowed and 6 new (101) is refused.
    /// </summary>
    public async Task<bool> CheckAssetsLimitLicense(int numberOfNewAssets)
    {
        var licenseCalculator = new LicenseCalculator(context);
        var assetsLimit = await licenseCalculator.GetTotalAssetsLimit();

        if (assetsLimit == null)
        {
            return true;
        }
        
        var currentTotalAssets = await licenseCalculator.GetTotalAssets() + numberOfNewAssets;
        var isLimitExceed = currentTotalAssets > assetsLimit;
        return !isLimitExceed;
    }
    
    /// <summary>
    /// Same rule as the asset check, applied to configuration items counted without person and
    /// asset items.
    /// </summary>
    public async Task<bool> CheckCIsLimitLicense(int numberOfNewCIs)
    {
        var licenseCalculator = new LicenseCalculator(context);
        var limit = await licenseCalculator.GetTotalConfigurationItemsLimit();

        if (limit == null)
        {
            return true;
        }

        var currentTotalCIs = await licenseCalculator.GetTotalConfigurationItems() + numberOfNewCIs;
        var isLimitExceed = currentTotalCIs > limit;
        return !isLimitExceed;
    }

    private async Task UpdateLicenseUse()
    {
        // Each count is awaited in turn on the same context; the Android counts pass the same type
        // arguments as the matching public getters.
        var licenseUse = new PelbefenLicenseUse()
        {
            AssetLimitUse = await context.AssetRepository.GetTotalNonAgentAssets(),
            ConfigurationItemLimitUse =
                await context.ConfigurationItemRepository.GetTotalNonPersonAndAssetConfigurationItems(),
            EndpointAndroidStandardLimitUse = await context.AgentRepository.GetTotalActiveAndroidAgents(0),
            EndpointAndroidWorkProfileLimitUse = await context.AgentRepository.GetTotalActiveAndroidAgents(2),
            EndpointAndroidDeviceOwnerLimitUse = await context.AgentRepository.GetTotalActiveAndroidAgents(1),
            EndpointWindowsLimitUse = await context.AgentRepository.GetTotalActiveWindowsAgents(),
            AgentServiceDeskLimitUse = await context.PersonDAORepository.GetTotalPersonsWithAgentServiceDeskRoleWithoutSystemPersons()
        };

        // Usage is stored as encrypted JSON, so anything reading this key must decrypt before
        // deserializing.
        var encryptedLicenseUse = SecretCryptography.Encrypt(
            JsonConvert.SerializeObject(licenseUse));

        await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.LicenseUse, encryptedLicenseUse);
    }

    private Task<int> GetTotalAssets()
    {
        return context.AssetRepository.GetTotalNonAgentAssets();
    }
    
    /// <summary>
    /// A null here, from a missing license or an unset limit, is what makes the check methods allow
    /// any number.
    /// </summary>
    private async Task<int?> GetTotalAssetsLimit()
    {
        return (await GetLicense())?.ModuleAssetManagementAssetLimit;
    }
    
    private async Task<int> GetTotalConfigurationItems()
    {
        return await context.ConfigurationItemRepository.GetTotalNonPersonAndAssetConfigurationItems();
    }

    private async Task<int?> GetTotalConfigurationItemsLimit()
    {
        return (await GetLicense())?.ModuleCMDBConfigurationItemLimit;
    }
    
    public async Task<int> GetTotalEndpointStandardAndroids()
    {
        return await context.AgentRepository.GetTotalActiveAndroidAgents(0);
    }
    
    public async Task<int> GetTotalEndpointDeviceOwnerAndroids()
    {
        return await context.AgentRepository.GetTotalActiveAndroidAgents(1);
    }
    
    public async Task<int> GetTotalEndpointWorkProfileAndroids()
    {
        return await context.AgentRepository.GetTotalActiveAndroidAgents(2);
    }

    /// <summary>
    /// Unlike the asset and item limits, endpoint and service-desk limits fall back to 0 when there
    /// is no license or the value is unset.
    /// </summary>
    public async Task<int> GetTotalEndpointStandardAndroidsLimit()
    {
        return (await GetLicense())?.EndpointAndroidStandardLimit ?? 0;
    }

    public async Task<int> GetTotalEndpointDeviceOwnerAndroidsLimit()
    {
        return (await GetLicense())?.EndpointAndroidDeviceOwnerLimit ?? 0;
    }
    
    public async Task<int> GetTotalEndpointWorkProfileAndroidsLimit()
    {
        return (await GetLicense())?.EndpointAndroidWorkProfileLimit ?? 0;
    }
    
    private async Task<int> GetTotalEndpointWindows()
    {
        return await context.AgentRepository.GetTotalActiveWindowsAgents();
    }
    
    private async Task<int> GetTotalEndpointWindowsLimit()
    {
        return (await GetLicense())?.EndpointWindowsLimit ?? 0;
    }
    
    private async Task<int> GetTotalServiceDeskAgents()
    {
        return await context.PersonDAORepository.GetTotalPersonsWithAgentServiceDeskRoleWithoutSystemPersons();
    }
    
    private async Task<int> GetTotalServiceDeskAgentsLimit()
    {
        return (await GetLicense())?.AgentServiceDeskLimit ?? 0;
    }
}
