/*
 * Wraps the configuration service under api/settings/configurations, turning each setting read or
 * write into one HTTP call through the inherited WebApiClient. Reads are GETs. Many routes answer
 * with a JSON array whose first element is taken, while others return a bare value or DTO, so each
 * type argument must match what its route sends. Writes POST a DTO as the body, or a single value
 * in the query string or path, and tag the returned ApiResponse with ApiActionType.Update.
 * Optional tenant or dralaDexId scoping travels as a query parameter that Flurl drops when null.
 * GetConfigurationValue is the raw key lookup that the bit and JSON helpers build on.
 */
using Flurl;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.CMDB.Configuration;
using Pelbefen.Web.DTO.Licenses;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// The generic arguments fix the DTO, create command, update command and list query types for the
/// base class; the methods below reuse its _client for HTTP, _routeUri as the path prefix and, in
/// GetSection, its _queryDto.
/// </summary>
public class ConfigurationClient : NewBaseClient<ConfigurationModelDto, CreateConfigurationCommand, UpdateConfigurationCommand, GetConfigurationsListQuery>
{
    /// <summary>
    /// Every path built below is appended to this route, so for example GetLogo requests
    /// api/settings/configurations/GetLogo.
    /// </summary>
    public ConfigurationClient(WebApiClient client) : base(client, "api/settings/configurations") { }

    /// <summary>
    /// Fetches one configuration section through the list query: the section name is written into
    /// the instance's _queryDto, that object is serialized into query parameters, and the first
    /// item of the service's list is returned, deserialized as T. Section stays set on _queryDto
    /// after the call, so any later use of that object on this client carries it too.
    /// </summary>
    public virtual async Task<T> GetSection<T>(string section, Guid? dralaDexId = null) where T : ConfigurationModelDto
    {
        _queryDto.Section = section;

        var url = _routeUri.SetQueryParams(_queryDto);

        // dralaDexId is added only when it has a value. Its name comes from nameof, so renaming
        // the argument renames the query parameter as well. Flurl's Url.SetQueryParam changes the
        // Url in place, which is why the result is not reassigned.
        if (dralaDexId.HasValue)
            url.SetQueryParam(nameof(dralaDexId), dralaDexId);

        // First throws InvalidOperationException when the service returns an empty list, so a
        // missing section shows up as an exception, not as null.
        return (await _client.GetAsync<List<T>>(url)).Content.First();
    }
    [HttpGet("KeyValues")]
    public async Task<List<ConfigurationDto>> GetConfigurationKeyValueList(List<string> keys, Guid? configurationGroupId = null)
    {
        // Flurl turns the Keys collection into one repeated parameter per entry, e.g. keys
        // ["A","B"] gives Keys=A&Keys=B, and leaves ConfigurationGroupId out when it is null.
        var query = new GetConfigurationKeyValueListQuery
        {
            Keys = keys,
            ConfigurationGroupId = configurationGroupId
        };
        var url = $"{_routeUri}/KeyValues".SetQueryParams(query);
        return (await _client.GetAsync<List<ConfigurationDto>>(url)).Content;
    }

    public async Task<UserLoginPasswordPolicyConfigurationDto> GetPasswordPolicyAsync()
    {
        // The policy comes from its own route rather than GetSection; the service answers with a
        // list and only its first entry is returned.
        return (await _client.GetAsync<List<UserLoginPasswordPolicyConfigurationDto>>($"{_routeUri}/GetPasswordPolicyAsync")).Content.First();
    }

    /// <summary>
    /// The section name must match the key the service uses. There is no dralaDexId, so the
    /// section is read without a horizon filter.
    /// </summary>
    public Task<AttachmentConfigurationDto> GetAttachmentsConfiguration()
        => GetSection<AttachmentConfigurationDto>("attachment");

    public async Task<string> GetEntry(string key)
    { 
        // Unlike most getters here, the body is read as a bare string, not a list; the key travels
        // as the query parameter named key and Flurl URL-encodes it.
        return (await _client.GetAsync<string>($"{_routeUri}/GetByKey".SetQueryParam("key", key))).Content;
    }

    /// <summary>
    /// The UpdateConfiguration overloads are chosen at compile time by the argument's static type,
    /// and each posts its argument as the body to its own route. Every one sets ActionType to
    /// Update on the returned ApiResponse before handing it back, so callers can read the kind of
    /// action from the response itself.
    /// </summary>
    public async Task<ApiResponse> UpdateConfiguration(AgentDesktopGeneralConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateAgentDesktopGeneralConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(AuthenticationConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateAuthenticationConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(AttachmentConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateAttachmentConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(OrganizationConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateOrganizationConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(AnonymousPortalConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateAnonymousPortalConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// The general settings DTO goes to the plain UpdateConfiguration route, not to a route named
    /// after its own type.
    /// </summary>
    public async Task<ApiResponse> UpdateConfiguration(GeneralConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(SecurityConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateSecurityConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(LicenseConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateLicenseConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(RedmineConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateRedmineConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(JiraConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateJiraConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateConfiguration(MeshCommanderConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateMeshCommanderConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateConfiguration(StylesConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateStylesConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(ChatGPTConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateChatGPTConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(LocalizationConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateLocalizationConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    /// <summary>
    /// This overload takes a command object instead of a DTO; it is still posted unchanged as the
    /// request body.
    /// </summary>
    public async Task<ApiResponse> UpdateConfiguration(UpdateMDMConfigurationCommand c)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateMDMConfiguration", c);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateConfiguration(RemoteConnectionConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateRemoteConnectionConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// Unlike the routes above, this one has no Update prefix.
    /// </summary>
    public async Task<ApiResponse> UpdateConfiguration(UserLoginPasswordPolicyConfigurationDto dto)
    {
        var result = await _client.PostAsync($"{_routeUri}/UserLoginPasswordPolicyConfiguration", dto);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// These two are separately named methods rather than UpdateConfiguration overloads, but they
    /// work the same way: they post the DTO and mark the response as an update.
    /// </summary>
    public async Task<ApiResponse> UpdateCRUConfiguration(CRUConfigurationDto dto)
    {
        var result = await _client.PostAsync($"{_routeUri}/CRUConfiguration",dto);
        result.ActionType = ApiActionType.Update;
        return result;
    }
    public async Task<ApiResponse> UpdateProgetMDMConfiguration(ProgetMDMConfigurationDto dto)
    {
        var result = await _client.PostAsync($"{_routeUri}/ProgetMDMConfiguration",dto);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<string> GetLogo(Guid? dralaDexId)
    {
        // Flurl drops a query parameter whose value is null, so a null dralaDexId sends the
        // request with no dralaDexId at all. The service sends a list, and only its first
        // element is used.
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetLogo".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content.First();
    }

    public async Task<PelbefenLicenseDto> GetLicense(Guid tenantId)
    {
        // The anonymous object's property name becomes the query parameter name, giving
        // tenantId=<guid>; a non-nullable Guid is always included. The license is deserialized
        // directly, not taken from a list.
        return (await _client.GetAsync<PelbefenLicenseDto>($"{_routeUri}/GetLicense".SetQueryParams(new { tenantId }))).Content;
    }

    public async Task<PelbefenLicenseUseDto> GetLicenseUse(Guid tenantId)
    {
        return (await _client.GetAsync<PelbefenLicenseUseDto>($"{_routeUri}/GetLicenseUse".SetQueryParams(new { tenantId }))).Content;
    }

    public async Task<string> GetRedmineAdminApiKey()
    {
        // Both Redmine values come back wrapped in a one-element list, and First throws if that
        // list is empty.
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetRedmineAdminApiKey")).Content.First();
    }

    public async Task<string> GetRedmineApiBaseURL()
    {
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetRedmineApiBaseURL")).Content.First();
    }

    public async Task<string> GetMenuLogo(Guid tenantId, bool alternative = false)
    {
        // alternative is a plain bool in the anonymous object, so it is always sent, including
        // when false, alongside tenantId.
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetMenuLogo".SetQueryParams(new { tenantId, alternative }))).Content.First();
    }

    public async Task<string> GetLoginBackground(Guid? tenantId)
    {
        // tenantId is nullable here, and Flurl leaves a null property out of the query, so the
        // request then carries no tenant at all.
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetLoginBackground".SetQueryParams(new { tenantId }))).Content.First();
    }
    public async Task<bool> GetLoginBackgroundFullScreen(Guid? tenantId)
    {
        return (await _client.GetAsync<List<bool>>($"{_routeUri}/GetLoginBackgroundFullScreen".SetQueryParams(new { tenantId }))).Content.First();
    }

    public async Task<string> GetMenuTitle(Guid tenantId)
    {
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetMenuTitle".SetQueryParams(new { tenantId }))).Content.First();
    }

    public async Task<string> GetMenuLogoAlt(Guid tenantId, bool alternative = false)
    {
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetMenuLogoAlt".SetQueryParams(new { tenantId, alternative })))
            .Content.First();
    }

    public async Task<string> GetLoginBackgroundAlt(Guid? tenantId)
    {
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetLoginBackgroundAlt".SetQueryParams(new { tenantId }))).Content.First();
    }

    public async Task<string> GetLoginLogoAlt(Guid tenantId)
    {
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetLoginLogoAlt".SetQueryParams(new { tenantId }))).Content.First();
    }

    public async Task<List<string>> GetFaviconAndPageTitle(Guid tenantId)
    {
        // The list is returned as it arrives, so the service decides which position holds the
        // favicon and which holds the title.
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetFaviconAndPageTitle".SetQueryParams(new { tenantId }))).Content;
    }

    public async Task<ThemeConfigurationDto> GetTheme(Guid? dralaDexId)
    {
        return (await _client.GetAsync<List<ThemeConfigurationDto>>($"{_routeUri}/GetTheme".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content.First();
    }

    public async Task<bool> GetIsPriorityMatrixOn()
    {
        return (await _client.GetAsync<List<bool>>($"{_routeUri}/GetIsPriorityMatrixOn")).Content.First();
    }

    public async Task<bool> GetCheckApiClientPermissions()
    {
        // This route returns a bare boolean, so the type argument is bool, unlike the List<bool>
        // routes around it; each getter's type argument has to match the shape its route sends.
        return (await _client.GetAsync<bool>($"{_routeUri}/GetCheckApiClientPermissions")).Content;
    }

    /// <summary>
    /// Reads the raw value stored under the key and parses it as a JSON array of GUIDs. A null or
    /// empty value gives an empty list without parsing. The JSON literal null also gives an empty
    /// list through the ?? fallback, and text that is not valid JSON makes DeserializeObject throw.
    /// </summary>
    public async Task<List<Guid>> GetCategoryIdsExcludedFromPriorityMatrix()
    {
        var json = await GetConfigurationValue(ConfigurationKey.CategoryIdsExcludedFromPriorityMatrix) ?? "";
        if (!string.IsNullOrEmpty(json))
        {
            return JsonConvert.DeserializeObject<List<Guid>>(json) ?? new List<Guid>();
        }
        return new List<Guid>();
    }

    public async Task<bool> GetEnable2FactorAuthenticationUsers()
    {
        // Goes through GetConfigurationBitValue with default false, so a missing or empty setting
        // counts as off. The key is a literal string here, not a ConfigurationKey member.
        return await GetConfigurationBitValue("Enable2FactorAuthenticationUsers", false);
    }

    public async Task<bool> GetHideNotifficationsForClient()
    {
        return (await _client.GetAsync<List<bool>>($"{_routeUri}/GetHideNotifficationsForClient")).Content.First();
    }

    public async Task<bool> GetDomainAccountsSSOOn(Guid? dralaDexId)
    {
        // This and the sign-in flags below each read a bare boolean; dralaDexId is omitted from
        // the query when it is null.
        return (await _client.GetAsync<bool>($"{_routeUri}/GetDomainAccountsSSOOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<bool> GetGoogleAccountAuthorizationOn(Guid? dralaDexId)
    {
        return (await _client.GetAsync<bool>($"{_routeUri}/GetGoogleAccountAuthorizationOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<bool> GetMicrosoftAccountAuthorizationOn(Guid? dralaDexId)
    {
        return (await _client.GetAsync<bool>($"{_routeUri}/GetMicrosoftAccountAuthorizationOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<bool> GetSamlAccountAuthorizationOn(Guid? dralaDexId)
    {
        return (await _client.GetAsync<bool>($"{_routeUri}/GetSamlAccountAuthorizationOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<bool> GetOpenIdConnectAccountAuthorizationOn(Guid? dralaDexId)
    {
        return (await _client.GetAsync<bool>($"{_routeUri}/GetOpenIdConnectAccountAuthorizationOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<AutomaticAuthenticationType> GetAutomaticAuthenticationType(Guid? dralaDexId)
    {
        // The body is deserialized straight into the enum, so the service's representation must
        // map onto AutomaticAuthenticationType's members.
        return (await _client.GetAsync<AutomaticAuthenticationType>($"{_routeUri}/GetAutomaticAuthenticationType".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<bool> GetDomainAccountAuthenticationWithAgentEnabled(Guid? dralaDexId)
    {
        // The route name differs from the method name: the flag is read from
        // GetAutomaticDomainAccountAuthenticationWithAgent.
        return (await _client.GetAsync<bool>($"{_routeUri}/GetAutomaticDomainAccountAuthenticationWithAgent".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<string> GetAgentIdentificationFields()
    {
        return (await _client.GetAsync<string>($"{_routeUri}/GetAgentIdentificationFields")).Content;
    }

    public async Task<ApiResponse> UpdateAgentIdentificationFields(string agentIdentificationFields)
    {
        // The value goes in the query string, URL-encoded by Flurl, and the POST has no body; a
        // null value leaves the parameter out entirely.
        var result = await _client.PostAsync($"{_routeUri}/UpdateAgentIdentificationFields".SetQueryParam("agentIdentificationFields", agentIdentificationFields));
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ApiResponse> UpdateIsPriorityMatrixOn(bool value)
    {
        // The bool is interpolated into the path, and bool.ToString gives True or False, so the
        // request goes to .../UpdateIsPriorityMatrixOn/True or .../UpdateIsPriorityMatrixOn/False.
        var result = await _client.PostAsync($"{_routeUri}/UpdateIsPriorityMatrixOn/{value}");
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<string> GetAssetMask()
    {
        // The single mask string is read from a one-element list; UpdateAssetMask below sends it
        // back in the query string, the same way UpdateAgentIdentificationFields does.
        return (await _client.GetAsync<List<string>>($"{_routeUri}/GetAssetMask")).Content.First();
    }

    public async Task<ApiResponse> UpdateAssetMask(string assetMask)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateAssetMask".SetQueryParam("assetMask", assetMask));
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<AssetMaskConfigurationDto> GetAssetMasks()
    {
        // The plural form reads the structured AssetMaskConfigurationDto and is written through a
        // body POST, separately from the single-string mask routes above.
        return (await _client.GetAsync<List<AssetMaskConfigurationDto>>($"{_routeUri}/GetAssetMasks")).Content.First();
    }

    public async Task<ApiResponse> UpdateAssetMasks(AssetMaskConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateAssetMasks", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<ProtocolsSavingConfigurationDto> GetProtocolsSavingConfiguration()
    {
        // This and the following get/update pairs share one pattern: each read takes the first
        // element of a list route, and each write posts the same DTO type back and marks the
        // response as an update.
        return (await _client.GetAsync<List<ProtocolsSavingConfigurationDto>>($"{_routeUri}/GetProtocolsSavingConfiguration")).Content.First();
    }

    public async Task<ApiResponse> UpdateProtocolsSavingConfiguration(ProtocolsSavingConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateProtocolsSavingConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<FileRepositoryConfigurationDto> GetFileRepositoryConfiguration()
    {
        return (await _client.GetAsync<List<FileRepositoryConfigurationDto>>($"{_routeUri}/GetFileRepositoryConfiguration")).Content.First();
    }

    public async Task<ApiResponse> UpdateFileRepositoryConfiguration(FileRepositoryConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateFileRepositoryConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<IssueConfirmationConfigurationDto> GetIssueConfirmationConfiguration()
    {
        return (await _client.GetAsync<List<IssueConfirmationConfigurationDto>>($"{_routeUri}/GetIssueConfirmationConfiguration")).Content.First();
    }

    public async Task<AnonymousPortalConfigurationDto> GetAnonymousPortalConfiguration(Guid? dralaDexId)
    {
        return (await _client.GetAsync<List<AnonymousPortalConfigurationDto>>($"{_routeUri}/GetAnonymousPortalConfiguration".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content.First();
    }

    public async Task<ApiResponse> UpdateIssueConfirmationConfiguration(IssueConfirmationConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateIssueConfirmationConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<IssueGeneralConfigurationDto> GetIssueGeneralConfiguration()
    {
        return (await _client.GetAsync<List<IssueGeneralConfigurationDto>>($"{_routeUri}/GetIssueGeneralConfiguration")).Content.First();
    }

    public async Task<ApiResponse> UpdateIssueGeneralConfiguration(IssueGeneralConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateIssueGeneralConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<UserInterfaceGeneralConfigurationDto> GetUserInterfaceGeneralConfiguration()
    {
        return (await _client.GetAsync<List<UserInterfaceGeneralConfigurationDto>>($"{_routeUri}/GetUserInterfaceGeneralConfiguration")).Content.First();
    }

    public async Task<ApiResponse> UpdateUserInterfaceGeneralConfiguration(UserInterfaceGeneralConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateIssueCategoryDescriptionConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<DocumentUIConfigurationDto> GetDocumentUserInterfaceConfiguration()
    {
        return (await _client.GetAsync<List<DocumentUIConfigurationDto>>($"{_routeUri}/GetDocumentUIConfiguration")).Content.First();
    }

    public async Task<ApiResponse> UpdateDocumentUserInterfaceConfiguration(UserInterfaceGeneralConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateDocumentUIConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    public async Task<string> GetMobileAgentConfigurationCode(int activationType, bool simplified)
    {
        // Flurl serializes the query object's properties by name, giving
        // ActivationType=<n>&Simplified=True or False. Both are value types, so both parameters
        // are always sent.
        var query = new GetMobileAgentConfigurationCodeQuery
        {
            ActivationType = activationType,
            Simplified = simplified
        };
        var url = $"{_routeUri}/GetMobileAgentConfigurationCode".SetQueryParams(query);
        // The configuration code comes back as a bare string, not a list.
        return (await _client.GetAsync<string>(url)).Content;
    }

    public async Task<string> GetMobileAppConfigurationCode()
    {
        // This takes no parameters, and the code is read as a bare string.
        var url = $"{_routeUri}/GetMobileAppConfigurationCode";
        return (await _client.GetAsync<string>(url)).Content;
    }


    public async Task<MobileAgentConfigurationCodeValuesDto> GetMobileAgentConfigurationCodes()
    {
        // This is deserialized directly into the DTO rather than from a list, as are the MDM and
        // CMDB getters below.
        return (await _client.GetAsync<MobileAgentConfigurationCodeValuesDto>($"{_routeUri}/GetMobileAgentConfigurationCodes")).Content;
    }

    public async Task<MDMConfigurationDto> GetMDMConfiguration()
    {
        return (await _client.GetAsync<MDMConfigurationDto>($"{_routeUri}/GetMDMConfiguration")).Content;
    }

    public async Task<CMDBConfigurationDto> GetCMDBConfiguration()
    {
        return (await _client.GetAsync<CMDBConfigurationDto>($"{_routeUri}/GetCMDBConfiguration")).Content;
    }

    public async Task<bool> GetIsResetPasswordOn(Guid? dralaDexId)
    {
        return (await _client.GetAsync<bool>($"{_routeUri}/GetIsResetPasswordOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<bool> GetCreateAnonymousIssuesFromLoginPageOn(Guid? dralaDexId)
    {
        return (await _client.GetAsync<bool>($"{_routeUri}/GetCreateAnonymousIssuesFromLoginPageOn".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content;
    }

    public async Task<AttachmentConfigurationDto> GetAttachmentConfiguration(Guid? dralaDexId)
    {
        // This differs from GetAttachmentsConfiguration above: it uses a dedicated route and
        // forwards dralaDexId, while that method goes through GetSection without one.
        return (await _client.GetAsync<List<AttachmentConfigurationDto>>($"{_routeUri}/GetAttachmentConfiguration".SetQueryParam(nameof(dralaDexId), dralaDexId))).Content.First();
    }

    public async Task<LocalizationConfigurationDto> GetLocalizationConfiguration(Guid? tenantId)
    {
        // The parameter name comes from nameof, so this query uses tenantId rather than
        // dralaDexId; a null tenant is left out.
        return (await _client.GetAsync<List<LocalizationConfigurationDto>>($"{_routeUri}/GetLocalizationConfiguration".SetQueryParam(nameof(tenantId), tenantId))).Content.First();
    }

    public async Task<ChatGPTConfigurationDto> GetChatGPTConfiguration(Guid? dralaDexId = null)
    {
        // Reads through GetSection with the section chat_gpt, so dralaDexId is forwarded only when
        // given, and a missing section makes First throw.
        return await GetSection<ChatGPTConfigurationDto>("chat_gpt", dralaDexId);
    }

    public async Task<Guid> GetAgentResetPasswordToken()
    {
        // The token arrives as a one-element list of Guid.
        return (await _client.GetAsync<List<Guid>>($"{_routeUri}/GetAgentResetPasswordToken")).Content.First();
    }

    public async Task<AgentDesktopConfigurationDto> GetAgentDesktopConfiguration()
    {
        return (await _client.GetAsync<List<AgentDesktopConfigurationDto>>($"{_routeUri}/GetAgentDesktopConfiguration")).Content.First();
    }
    
    public async Task<WarehouseDocumentConfigurationDto> GetWarehouseDocument()
    {
        return (await _client.GetAsync<List<WarehouseDocumentConfigurationDto>>($"{_routeUri}/GetWarehouseDocumentConfiguration")).Content.First();
    }

    public async Task<ApiResponse> UpdateConfiguration(WarehouseDocumentConfigurationDto model)
    {
        var result = await _client.PostAsync($"{_routeUri}/UpdateWarehouseDocumentConfiguration", model);
        result.ActionType = ApiActionType.Update;
        return result;
    }

    /// <summary>
    /// Missing or empty values give defaultValue. Otherwise only "1" or any casing of "true" count
    /// as true: "1" and "True" give true, while "0", "yes" or "false" give false, and defaultValue
    /// is not used for unrecognised text.
    /// </summary>
    public async Task<bool> GetConfigurationBitValue(string key, bool defaultValue)
    {
        var value = await GetConfigurationValue(key);
        if (String.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        else
        {
            // true.ToString() is "True", so both sides are compared upper-cased as "TRUE", which
            // makes the match case-insensitive.
            return value == "1" || value.ToUpper() == true.ToString().ToUpper();
        }
    }

    /// <summary>
    /// This is the raw lookup that GetConfigurationBitValue and
    /// GetCategoryIdsExcludedFromPriorityMatrix build on. The query sends Key=&lt;key&gt;.
    /// </summary>
    public async Task<string?> GetConfigurationValue(string key)
    {
        var query = new GetConfigurationValueQuery
        {
            Key = key
        };
        var url = $"{_routeUri}/GetConfigurationValue".SetQueryParams(query);
        // FirstOrDefault returns null for an empty list, so an unknown key yields null instead of
        // the exception the First-based getters throw.
        return (await _client.GetAsync<List<string?>>(url)).Content.FirstOrDefault();
    }

    public async Task<bool> GetDisable2FactorAuthentication()
    {
        // FirstOrDefault turns an empty answer into false instead of throwing.
        return (await _client.GetAsync<List<bool>>($"{_routeUri}/GetDisable2FactorAuthentication")).Content.FirstOrDefault();
    }

    /// <summary>
    /// This is the only method here that takes a CancellationToken, which is passed on to the GET;
    /// the service's boolean answer is returned as it arrives.
    /// </summary>
    public async Task<bool> EncryptConfigurationFilePasswords(CancellationToken cancellationToken)
    {
        var url = $"{_routeUri}/GetEncryptConfigurationFilePasswords";
        return (await _client.GetAsync<bool>(url, cancellationToken)).Content;
    }
}
