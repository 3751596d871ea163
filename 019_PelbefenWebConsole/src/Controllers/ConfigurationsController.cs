/*
 * Serves the console's settings screens. For each configuration area, a GET action reads stored
 * values through apiContext.Configuration, mostly as a named section such as "general", "jira" or
 * "chat_gpt". It maps them into a view model and renders a view or partial view. The matching POST
 * maps the submitted form back to a DTO and writes it through the same client. Most POSTs
 * re-render the submitted form, while General, Authentication and a successful AgentDesktopVersion
 * upload redirect back to the GET. Some actions keep a stored secret when its form field is left
 * blank, and the Updater actions call apiContext.DralaDexs rather than the configuration client.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Releases;
using Pelbefen.Shared;
using Pelbefen.Shared.AI;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.AI.AIPromptDefinition;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Core.DocumentStatus;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.ProcessingActivitiesRecord;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;
using System.Net;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Both attributes apply to every action in the class. AllowAnonymous on GetLoginBackground and
/// GetCreateAnonymousIssuesFromLoginPageOn lifts the Authorize requirement for those two, which
/// take a tenant id as an argument instead of reading anything from the current user.
/// </summary>
[Authorize]
[AuthorizePolice(PermissionCode.FullAccessToSettings)]
public class ConfigurationsController : BaseHorizonController

{
	#region Dependency Injections

	/// <summary>
	/// Used only by the Localization POST, which tells it to invalidate its localization settings
	/// before the new section is written.
	/// </summary>
	private readonly TranslationService translationService;
	private readonly IStringLocalizer<ConfigurationsController> _localizer;
	/// <summary>
	/// This and assetStringLocalizer are used only when the agents grid of
	/// AgentDesktopConfigurationAssignments is initialized.
	/// </summary>
	private readonly IStringLocalizer<AgentGridInlineVM> agentLocalizer;
	private readonly IStringLocalizer<AssetVM> assetStringLocalizer;
	private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
	/// <summary>
	/// Read only by GetDisplayName, to obtain the labels shown on the image upload widgets of the
	/// General page.
	/// </summary>
	private readonly IModelMetadataProvider _metadataProvider;

	/// <summary>
	/// apiContext, the notification service and the mapper go to the base class. Actions reach them
	/// as apiContext and mapper, and through Notify.
	/// </summary>
	public ConfigurationsController(
	ApiContext apiContext,
	NotificationService notifficationService,
	IMapper mapper,
	TranslationService translationService,
	IStringLocalizer<ConfigurationsController> localizer,
	IStringLocalizer<AgentGridInlineVM> agentLocalizer,
	IStringLocalizer<AssetVM> assetStringLocalizer,
	IStringLocalizer<SharedResource> sharedLocalizer,
	IModelMetadataProvider metadataProvider)
	: base(apiContext, notifficationService, mapper)
	{
		this.translationService = translationService;
		_localizer = localizer;
		this.agentLocalizer = agentLocalizer;
		this.assetStringLocalizer = assetStringLocalizer;
		_sharedLocalizer = sharedLocalizer;
		_metadataProvider = metadataProvider;
	}

	/// <summary>
	/// Looks up model metadata for the named property of T and returns its display name.
	/// ModelMetadata.GetDisplayName falls back to the property name when no display name is set, so
	/// an unlabelled property still yields text.
	/// </summary>
	private string GetDisplayName<T>(string propertyName)
	{
		return _metadataProvider.GetMetadataForProperty(typeof(T), propertyName).GetDisplayName();
	}

	#endregion Dependency Injections

	#region General

	[HttpGet]
	public async Task<IActionResult> General()
	{
		// Reads the "general" section. Its image fields are strings holding file ids, which the
		// upload widgets need as Guids.
		var item = await apiContext.Configuration.GetSection<GeneralConfigurationDto>("general");
		// A null, empty or non-GUID string gives a null id, so the widget for that image starts
		// empty instead of failing. The same holds for the three lines below.
		Guid? logoId = Guid.TryParse(item.Logo, out var logo) ? logo : null;
		Guid? menuLogoFileId = Guid.TryParse(item.MenuLogo, out var menuLogo) ? menuLogo : null;
		Guid? menuLogoAltFileId = Guid.TryParse(item.MenuLogoAlt, out var menuLogoAlt) ? menuLogoAlt : null;
		Guid? loginBackgroundId = Guid.TryParse(item.LoginBackground, out var loginBackground) ? loginBackground : null;

		// Labels come from the view model's metadata, so each upload widget shows the same caption
		// the property would have in a form.
		string fileString = GetDisplayName<GeneralConfigurationVM>(nameof(GeneralConfigurationVM.File));
		string menuLogoFileString = GetDisplayName<GeneralConfigurationVM>(nameof(GeneralConfigurationVM.MenuLogoFile));
		string menuLogoAltFileString = GetDisplayName<GeneralConfigurationVM>(nameof(GeneralConfigurationVM.MenuLogoAltFile));
		string loginBackgroundFileString = GetDisplayName<GeneralConfigurationVM>(nameof(GeneralConfigurationVM.LoginBackgroundFile));

		// Each ImageUploadVM gets the parsed id, the "FileUpload" name, the current user's
		// DralaDex id and a large container. The null-forgiving GetDralaDexId()!.Value throws
		// InvalidOperationException if the user carries no such id.
		var model = new GeneralConfigurationVM
		{
			Logo = item.Logo,
			MenuLogo = item.MenuLogo,
			MenuLogoAlt = item.MenuLogoAlt,
			LoginBackground = item.LoginBackground,
			LoginBackgroundFullScreen = item.LoginBackgroundFullScreen,
			MainMenuTitle = item.MainMenuTitle,
			HideNotifficationsForClient = item.HideNotifficationsForClient,
			HideNavigationSearch = item.HideNavigationSearch,
			CreateAnonymousIssuesFromLoginPage = item.CreateAnonymousIssuesFromLoginPage,
			Theme = item.Theme,
			MenuColor = item.MenuColor,
			BaseURL = item.BaseURL,
			WebApiBaseURL = item.WebApiBaseURL,
			HelixApiURL = item.HelixApiURL,
			HelixApiTLSEnabled = item.HelixApiTLSEnabled,
			Favicon = item.Favicon,
			PageTitle = item.PageTitle,
			File = new ImageUploadVM(logoId, "FileUpload", User.GetDralaDexId()!.Value, ImageContainerSize.Large, fileString),
			MenuLogoFile = new ImageUploadVM(menuLogoFileId, "FileUpload", User.GetDralaDexId()!.Value, ImageContainerSize.Large, menuLogoFileString),
			MenuLogoAltFile = new ImageUploadVM(menuLogoAltFileId, "FileUpload", User.GetDralaDexId()!.Value, ImageContainerSize.Large, menuLogoAltFileString),
			LoginBackgroundFile = new ImageUploadVM(loginBackgroundId, "FileUpload", User.GetDralaDexId()!.Value, ImageContainerSize.Large, loginBackgroundFileString),

			Logo_alt = item.Logo_alt,
			LoginBackgroundFile_alt = item.LoginBackgroundFile_alt,
			MenuLogoFile_alt = item.MenuLogoFile_alt,
			MenuLogoAltFile_alt = item.MenuLogoAltFile_alt,
		};
		return View(model);
	}

	[HttpPost]
	public async Task<IActionResult> General(GeneralConfigurationVM form)
	{
		var item = await apiContext.Configuration.GetSection<GeneralConfigurationDto>("general");

		// The posted upload widgets carry the chosen images as Guid ids. They are turned back into
		// strings, and a widget without an image gives null, which clears that image in the saved
		// section.
		form.Logo = form.File.ImageId?.ToString();
		form.MenuLogo = form.MenuLogoFile.ImageId?.ToString();
		form.MenuLogoAlt = form.MenuLogoAltFile.ImageId?.ToString();
		form.LoginBackground = form.LoginBackgroundFile.ImageId?.ToString();

		// The model copies only plain fields from the form. The upload widgets are not copied, so
		// only the id strings set above reach the DTO mapping.
		var model = new GeneralConfigurationVM
		{
			Logo = form.Logo,
			MenuLogo = form.MenuLogo,
			MenuLogoAlt = form.MenuLogoAlt,
			LoginBackground = form.LoginBackground,
			LoginBackgroundFullScreen = form.LoginBackgroundFullScreen,
			MainMenuTitle = form.MainMenuTitle,
			HideNotifficationsForClient = form.HideNotifficationsForClient,
			HideNavigationSearch = form.HideNavigationSearch,
			CreateAnonymousIssuesFromLoginPage = form.CreateAnonymousIssuesFromLoginPage,
			Theme = form.Theme,
			MenuColor = form.MenuColor,
			BaseURL = form.BaseURL,
			WebApiBaseURL = form.WebApiBaseURL,
			HelixApiURL = form.HelixApiURL,
			HelixApiTLSEnabled = form.HelixApiTLSEnabled,
			Favicon = form.Favicon,
			PageTitle = form.PageTitle,

			Logo_alt = form.Logo_alt,
			LoginBackgroundFile_alt = form.LoginBackgroundFile_alt,
			MenuLogoFile_alt = form.MenuLogoFile_alt,
			MenuLogoAltFile_alt = form.MenuLogoAltFile_alt,
		};

		// The mapped GeneralConfigurationDto is sent as one update.
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<GeneralConfigurationDto>(model));

		//Update user claims
		var claims = User.Claims.ToList();
		// The signed-in user's claims are copied and the theme and menu colour claims are replaced
		// with the saved values. The menu colour is stored as its enum number, so a MenuColor
		// whose value is 3 becomes the claim "3".
		claims.UpdateClaim("ThemeName", model.Theme);
		claims.UpdateClaim("MainMenuColor", ((int)model.MenuColor).ToString());

		// A new cookie-typed identity is built from the updated claim list and signed in. The
		// authentication cookie then carries the new theme and menu colour on the next request
		// without the user logging in again.
		var identity = new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme);
		var principal = new ClaimsPrincipal(identity);
		await HttpContext.SignInAsync(principal);

		// Redirects to the GET so the page is rebuilt from the stored section and a browser
		// refresh does not repost the form.
		return RedirectToAction("General");
	}

	#endregion General

	#region License

	[HttpGet]
	[Authorize]
	public async Task<IActionResult> License()
	{
		// Both the license and its usage are fetched for the user's DralaDex. The null-forgiving
		// Value throws if the user has no DralaDex id.
		var license = await apiContext.Configuration.GetLicense(User.GetDralaDexId()!.Value);
		var use = await apiContext.Configuration.GetLicenseUse(User.GetDralaDexId()!.Value);

		// The license text box starts blank. The installed license is shown separately, mapped
		// only when the API returned one, otherwise CurrentLicense is null.
		var model = new LicenseConfigurationVM()
		{
			License = "",
			CurrentLicense = license != null ? mapper.Map<PelbefenLicenseVM>(license) : null,
			LicenseUse = new(use)
		};


		return View(model);
	}

	[HttpPost]
	public async Task<IActionResult> License(LicenseConfigurationVM form, [FromServices] IMemoryCache memoryCache)
	{
		var item = await apiContext.Configuration.GetSection<LicenseConfigurationDto>("license");
		// An uploaded license file takes precedence over pasted text: its whole content replaces
		// form.License before saving.
		if (form.LicenseFile != null)
		{
			using var reader = new StreamReader(form.LicenseFile.OpenReadStream());
			form.License = await reader.ReadToEndAsync();
		}

		var model = new LicenseConfigurationVM()
		{
			License = form.License,
		};


		// Only a 400 response is turned into a model error. Any other status lets the page render
		// without one.
		ApiResponse result = await apiContext.Configuration.UpdateConfiguration(mapper.Map<LicenseConfigurationDto>(model));
		if (result.StatusCode == HttpStatusCode.BadRequest)
		{
			ModelState.AddModelError("", _localizer["License is invalid, check mhid"].Value);
		}

		try
		{
			// The cached license for this DralaDex is dropped so later checks see the new
			// license. The key is "License" followed by the id. Any failure here is ignored so it
			// cannot hide the save result.
			memoryCache.Remove($"License{User.GetDralaDexId()}");
		}
		catch (Exception)
		{ }

		// License and usage are read again after the save, so the page shows whatever the API now
		// holds, whether or not the new license was accepted.
		var license = await apiContext.Configuration.GetLicense(User.GetDralaDexId()!.Value);
		var use = await apiContext.Configuration.GetLicenseUse(User.GetDralaDexId()!.Value);

		form.CurrentLicense = license != null ? mapper.Map<PelbefenLicenseVM>(license) : null;
		form.LicenseUse = new(use);


		return View(form);
	}

	#endregion License

	#region Authentication

	[HttpGet]
	public async Task<IActionResult> Authentication()
	{
		// Maps the stored authentication section field by field into the view model.
		var item = await apiContext.Configuration.GetSection<AuthenticationConfigurationDto>("authentication");

		var model = new AuthenticationConfigurationVM()
		{
			GoogleAccountAuthorization = item.GoogleAccountAuthorization,
			GoogleAccountAuthorizationCredentialId = item.GoogleAccountAuthorizationCredentialId,
			MicrosoftAccountAuthorization = item.MicrosoftAccountAuthorization,
			MicrosoftAccountAuthorizationCredentialId = item.MicrosoftAccountAuthorizationCredentialId,
			SamlAccountAuthorization = item.SamlAccountAuthorization,
			SamlAccountAuthorizationCredentialId = item.SamlAccountAuthorizationCredentialId,
			OpenIdConnectAccountAuthorization = item.OpenIdConnectAccountAuthorization,
			OpenIdConnectAccountAuthorizationCredentialId = item.OpenIdConnectAccountAuthorizationCredentialId,
			DomainAccountsSSO = item.DomainAccountsSSO,
			AutomaticDomainAccountAuthentication = item.AutomaticDomainAccountAuthentication,
			AutomaticDomainAccountAuthenticationWithAgent = item.AutomaticDomainAccountAuthenticationWithAgent,
			Enable2FactorAuthenticationUsers = item.Enable2FactorAuthenticationUsers,
			IsResetPasswordOn = item.IsResetPasswordOn,			
			AutomaticAuthentication = item.AutomaticAuthentication,
		};

		// Fills the model's dropdown lists with localized entries. The view needs them, and they
		// are not part of the stored section.
		model.InitializeSelectLists(_localizer);

		return View(model);
	}

	[HttpPost]
	public async Task<IActionResult> Authentication(AuthenticationConfigurationVM form)
	{
		var item = await apiContext.Configuration.GetSection<AuthenticationConfigurationDto>("authentication");
		// Only the listed fields are copied from the posted form into the model that is mapped and
		// saved.
		var model = new AuthenticationConfigurationVM()
		{
			GoogleAccountAuthorization = form.GoogleAccountAuthorization,
			GoogleAccountAuthorizationCredentialId = form.GoogleAccountAuthorizationCredentialId,
			MicrosoftAccountAuthorization = form.MicrosoftAccountAuthorization,
			MicrosoftAccountAuthorizationCredentialId = form.MicrosoftAccountAuthorizationCredentialId,
			SamlAccountAuthorization = form.SamlAccountAuthorization,
			SamlAccountAuthorizationCredentialId = form.SamlAccountAuthorizationCredentialId,
			OpenIdConnectAccountAuthorization = form.OpenIdConnectAccountAuthorization,
			OpenIdConnectAccountAuthorizationCredentialId = form.OpenIdConnectAccountAuthorizationCredentialId,
			DomainAccountsSSO = form.DomainAccountsSSO,
			AutomaticDomainAccountAuthentication = form.AutomaticDomainAccountAuthentication,
			AutomaticDomainAccountAuthenticationWithAgent = form.AutomaticDomainAccountAuthenticationWithAgent,
			IsResetPasswordOn = form.IsResetPasswordOn,
			Enable2FactorAuthenticationUsers = form.Enable2FactorAuthenticationUsers,
			AutomaticAuthentication = form.AutomaticAuthentication,
		};

		model.InitializeSelectLists(_localizer);

		await apiContext.Configuration.UpdateConfiguration(
			mapper.Map<AuthenticationConfigurationDto>(model)
		);

		// Redirects to the GET, which reloads the section and rebuilds the select lists.
		return RedirectToAction("Authentication");
	}

	#endregion Authentication

	#region Console

	[HttpGet]
	public async Task<IActionResult> Attachments()
	{
		// Sections read through GetSection are mapped straight to the view model by AutoMapper.
		var item = await apiContext.Configuration.GetSection<AttachmentConfigurationDto>("attachment");
		return View(mapper.Map<AttachmentConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> Attachments(AttachmentConfigurationVM form)
	{
		// An invalid form is shown again with its errors and nothing is saved. A valid one is
		// saved and the same form is rendered rather than redirected. RemoteConnections, Security
		// and Localization follow this pattern.
		if (!ModelState.IsValid) return View(form);
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<AttachmentConfigurationDto>(form));
		return View(form);
	}

	#region Remote connections

	[HttpGet]
	public async Task<IActionResult> RemoteConnections()
	{
		var item = await apiContext.Configuration.GetSection<RemoteConnectionConfigurationDto>("remoteconnection");
		return View(mapper.Map<RemoteConnectionConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> RemoteConnections(RemoteConnectionConfigurationVM form)
	{
		if (!ModelState.IsValid) return View(form);
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<RemoteConnectionConfigurationDto>(form));
		return View(form);
	}

	#endregion Remote connections

	#region Security

	[HttpGet]
	public async Task<IActionResult> Security()
	{
		var item = await apiContext.Configuration.GetSection<SecurityConfigurationDto>("security");

		return View(mapper.Map<SecurityConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> Security(SecurityConfigurationVM form)
	{
		if (!ModelState.IsValid) return View(form);
		await apiContext.Configuration.UpdateConfiguration(
			mapper.Map<SecurityConfigurationDto>(form)
		);
		return View(form);
	}

	#endregion Security

	#region Localization

	[HttpGet]
	public async Task<IActionResult> Localization()
	{
		var item = await apiContext.Configuration.GetSection<LocalizationConfigurationDto>("localization");
		return View(mapper.Map<LocalizationConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> Localization(LocalizationConfigurationVM form)
	{
		if (!ModelState.IsValid) return View(form);

		// The translation service is told to invalidate its localization settings, then the new
		// section is written.
		translationService.InvalidateLocalizationSettings();

		await apiContext.Configuration.UpdateConfiguration(mapper.Map<LocalizationConfigurationDto>(form));
		return View(form);
	}

	#endregion Localization

	#region Redmine

	[HttpGet]
	public async Task<IActionResult> Redmine()
	{
		var item = await apiContext.Configuration.GetSection<RedmineConfigurationDto>("redmine");

		return View(mapper.Map<RedmineConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> Redmine(RedmineConfigurationVM form)
	{
		// Redmine, MeshCommander, Organizations, AnonymousPortal and AgentDesktopGeneral save the
		// mapped form without checking ModelState, then render the submitted form.
		await apiContext.Configuration.UpdateConfiguration(
			mapper.Map<RedmineConfigurationDto>(form));
		return View(form);
	}

	#endregion Redmine

	#region Styles

	[HttpGet]
	public async Task<IActionResult> Styles()
	{
		var configuration = await apiContext.Configuration.GetSection<StylesConfigurationDto>("styles");

		var model = mapper.Map<StylesConfigurationVM>(configuration);

		// Item styles are sorted by StyleName before the grid is built from the same list, so grid
		// rows appear in alphabetical order.
		model.ItemStyles = (from a in model.ItemStyles
							orderby a.StyleName
							select a).ToList();

		model.Grid = new ItemStyleGridVM(model.ItemStyles);

		return View(model);
	}

	/// <summary>
	/// Has no HTTP method attribute, so it answers any verb. GridResult renders the grid,
	/// optionally with a stored view definition.
	/// </summary>
	public async Task<IActionResult> UIItemTemplates(Guid? viewDefinitionId)
	{
		return await GridResult(new UIItemTemplateGridVM(), viewDefinitionId);
	}

	#endregion Styles

	[HttpGet]
	public async Task<IActionResult> Jira()
	{
		var item = await apiContext.Configuration.GetSection<JiraConfigurationDto>("jira");

		return View(mapper.Map<JiraConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> Jira(JiraConfigurationVM form)
	{
		var item = await apiContext.Configuration.GetSection<JiraConfigurationDto>("jira");
		// A blank password field keeps the stored Jira password, so the form can be saved without
		// re-entering it. The Tempo bearer token is kept the same way, but only when a stored
		// token exists.
		if (string.IsNullOrWhiteSpace(form.JiraApiPassword) && item != null) form.JiraApiPassword = item.JiraApiPassword;
		if (string.IsNullOrWhiteSpace(form.JiraTempoBearerToken) && item?.JiraTempoBearerToken != null) form.JiraTempoBearerToken = item.JiraTempoBearerToken;
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<JiraConfigurationDto>(form));
		return View(form);
	}

	#region Mesh commander

	[HttpGet]
	public async Task<IActionResult> MeshCommander()
	{
		var item = await apiContext.Configuration.GetSection<MeshCommanderConfigurationDto>("mesh_commander");

		return View(mapper.Map<MeshCommanderConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> MeshCommander(MeshCommanderConfigurationVM form)
	{
		var item = await apiContext.Configuration.GetSection<MeshCommanderConfigurationDto>("mesh_commander");
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<MeshCommanderConfigurationDto>(form));
		return View(form);
	}

	#endregion Mesh commander

	#endregion Console

	#region ChatGPT

	[HttpGet]
	public async Task<IActionResult> ChatGPT_General()
	{
		var item = await apiContext.Configuration.GetSection<ChatGPTConfigurationDto>("chat_gpt");
		return View(mapper.Map<ChatGPTConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> ChatGPT_General(ChatGPTConfigurationVM model)
	{
		var item = await apiContext.Configuration.GetSection<ChatGPTConfigurationDto>("chat_gpt");
		// A blank API key keeps the stored key, except when the provider is OpenAI_General. For
		// that provider, a blank key is saved as blank.
		if (string.IsNullOrWhiteSpace(model.APIKey) && item != null && model.Provider != LLMProvider.OpenAI_General) model.APIKey = item.APIKey;
		await apiContext.Configuration.UpdateConfiguration(
			mapper.Map<ChatGPTConfigurationDto>(model)
		);
		return View(model);
	}

	[HttpGet]
	public async Task<IActionResult> ChatGPT_Prompts()
	{
		// Renders the prompt definitions grid through the base GridResult helper.
		return await GridResult(new AIPromptDefinitionGridVM());
	}

	#endregion ChatGPT

	#region Organizations

	[HttpGet]
	public async Task<IActionResult> Organizations()
	{
		var item = await apiContext.Configuration.GetSection<OrganizationConfigurationDto>("organization");

		return View(mapper.Map<OrganizationConfigurationVM>(item));
	}

	[HttpGet]
	public async Task<IActionResult> CheckIfGusAPIKeyExists()
	{
		var item = await apiContext.Configuration.GetSection<OrganizationConfigurationDto>("organization");

		// Returns JSON such as {"result": true}. Only a null GUS key counts as missing, so the
		// value itself never leaves the server.
		return Ok(new { result = item.GUSApiUserKey != null });
	}

	[HttpPost]
	public async Task<IActionResult> Organizations(OrganizationConfigurationVM form)
	{
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<OrganizationConfigurationDto>(form));
		return View(form);
	}

	#endregion Organizations

	#region Anonymous Portal

	[HttpGet]
	public async Task<IActionResult> AnonymousPortal()
	{
		var item = await apiContext.Configuration.GetSection<AnonymousPortalConfigurationDto>("anonymousportal");

		return View(mapper.Map<AnonymousPortalConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> AnonymousPortal(AnonymousPortalConfigurationVM form)
	{
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<AnonymousPortalConfigurationDto>(form));
		return View(form);
	}

	#endregion Anonymous Portal

	#region Document Statuses

	[HttpGet]
	public async Task<IActionResult> DocumentStatuses()
	{
		// Document statuses and processing activities records are grid pages rendered by the base
		// helper.
		return await GridResult(new DocumentStatusGridVM());
	}

	#endregion Document Statuses

	#region PADR

	public async Task<IActionResult> ProcessingActivitiesRecords()
	{
		return await GridResult(new ProcessingActivitiesRecordGridVM());
	}

	#endregion PADR

	#region CRU Configuration

	[HttpGet]
	public async Task<IActionResult> CRUConfiguration()
	{
		// Fetches the CRU API key and environment in one call. The code takes the first entry as
		// the key and the last as the environment.
		var configuration = await apiContext.Configuration.GetConfigurationKeyValueList(new() { ConfigurationKey.CRUApiKey, ConfigurationKey.CRUEnvironment });

		return View(new CRUConfigurationVM()
		{
			ApiKey = string.Empty,
			ApiKeyPlaceholder = new string('*', configuration.FirstOrDefault()?.Value?.Length ?? 0),
			Environment = configuration.LastOrDefault()?.Value,
		});
	}

	[HttpPost]
	public async Task<IActionResult> CRUConfiguration(CRUConfigurationVM model)
	{
		// The form shows an empty key field, so a blank submission means keep the current key. The
		// stored value is read back and saved again along with the environment.
		if (string.IsNullOrWhiteSpace(model.ApiKey))
		{
			model.ApiKey = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.CRUApiKey);
		}

		await apiContext.Configuration.UpdateCRUConfiguration(new()
		{
			ApiKey = model.ApiKey,
			Enviroment = model.Environment,
		});

		// The key is cleared after saving, so the re-rendered form again has an empty key field.
		model.ApiKey = string.Empty;

		return View(model);
	}

	#endregion CRU Configuration

	#region ProgetMDM

	[HttpGet]
	public async Task<IActionResult> ProgetMDM()
	{
		var baseAddress = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.ProgetMDMBaseAddress);

		return View(new ProgetMDMConfigurationVM()
		{
			BaseAddress = baseAddress,
		});
	}

	[HttpPost]
	public async Task<IActionResult> ProgetMDM(ProgetMDMConfigurationVM model)
	{
		// The base address is sent before validation is checked. ModelState only decides whether
		// the "Saved" notification is shown.
		await apiContext.Configuration.UpdateProgetMDMConfiguration(new()
		{
			BaseAddress = model.BaseAddress,
		});

		if (ModelState.IsValid)
			await Notify(_localizer["Saved"].Value);

		return View(model);
	}

	#endregion ProgetMDM

	#region File Repository

	[HttpGet]
	public async Task<IActionResult> FileRepository()
	{
		// Renders the file repository view without a model.
		return View();
	}

	#endregion File Repository

	#region Asset

	[HttpGet]
	public async Task<IActionResult> AssetMask()
	{
		// Asset masks have their own read and update calls, and the result is rendered as a
		// partial view.
		var item = await apiContext.Configuration.GetAssetMasks();

		return PartialView(new AssetMaskVM()
		{
			AssetMask = item.AssetMask,
			AssetNameValueMask = item.AssetNameValueMask,
			AllowedUserAccountsWithAdministrativePrivilegesMaskList = item.AllowedUserAccountsWithAdministrativePrivilegesMaskList,
		});
	}

	[HttpPost]
	public async Task<IActionResult> AssetMask(AssetMaskVM model)
	{
		// The three mask fields are copied into a new DTO and sent as one update. The posted model
		// is then rendered again.
		await apiContext.Configuration.UpdateAssetMasks(new AssetMaskConfigurationDto()
		{
			AssetMask = model.AssetMask,
			AssetNameValueMask = model.AssetNameValueMask,
			AllowedUserAccountsWithAdministrativePrivilegesMaskList = model.AllowedUserAccountsWithAdministrativePrivilegesMaskList,
		});

		return PartialView(model);
	}

	#endregion Asset

	#region ProtocolsSavingConfiguration

	[HttpGet]
	public async Task<IActionResult> ProtocolsSavingConfiguration()
	{
		// Protocol saving settings are read through a dedicated call and copied field by field
		// into the partial view model.
		var item = await apiContext.Configuration.GetProtocolsSavingConfiguration();

		return PartialView(new ProtocolsSavingConfigurationVM()
		{
			ProtocolPhisicalPath = item.ProtocolPhisicalPath,
			SaveProtocolOnDisk = item.SaveProtocolOnDisk
		});
	}

	[HttpPost]
	public async Task<IActionResult> ProtocolsSavingConfiguration(ProtocolsSavingConfigurationVM model)
	{
		await apiContext.Configuration.UpdateProtocolsSavingConfiguration(new ProtocolsSavingConfigurationDto()
		{
			ProtocolPhisicalPath = model.ProtocolPhisicalPath,
			SaveProtocolOnDisk = model.SaveProtocolOnDisk,
		});

		return PartialView(model);
	}

	#endregion ProtocolsSavingConfiguration

	#region IssueConfirmation

	[HttpGet]
	public async Task<IActionResult> IssueConfirmation()
	{
		var item = await apiContext.Configuration.GetIssueConfirmationConfiguration();

		return PartialView(mapper.Map<IssueConfirmationConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> IssueConfirmation(IssueConfirmationConfigurationDto model)
	{
		await apiContext.Configuration.UpdateIssueConfirmationConfiguration(model);

		return PartialView(mapper.Map<IssueConfirmationConfigurationVM>(model));
	}

	#endregion IssueConfirmation

	#region IssueGeneral

	[HttpGet]
	public async Task<IActionResult> IssueGeneral()
	{
		var item = await apiContext.Configuration.GetIssueGeneralConfiguration();

		return PartialView(mapper.Map<IssueGeneralConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> IssueGeneral(IssueGeneralConfigurationDto model)
	{
		await apiContext.Configuration.UpdateIssueGeneralConfiguration(model);

		// A "Saved" notification is raised after the update call without looking at its result.
		await Notify(_localizer["Saved"].Value);

		return PartialView(mapper.Map<IssueGeneralConfigurationVM>(model));
	}

	#endregion IssueGeneral

	#region UserInterfaceGeneral

	[HttpGet]
	public async Task<IActionResult> UserInterfaceGeneral()
	{
		// Each flag and colour of the user interface settings is copied one by one into the
		// partial view model.
		var item = await apiContext.Configuration.GetUserInterfaceGeneralConfiguration();

		return PartialView(new UserInterfaceGeneralConfigurationVM()
		{
			IssueCategoryDescriptionIsOn = item.IssueCategoryDescriptionIsOn,
			IssueImpactUrgencyIsVisible = item.IssueImpactUrgencyIsVisible,
			IssueDescriptionTooltipIsVisible = item.IssueDescriptionTooltipIsVisible,
			IssueGridRowClickGoToDetails = item.IssueGridRowClickGoToDetails,
			IssueSaveButtonColor = item.IssueSaveButtonColor,
			IssueCancelButtonColor = item.IssueCancelButtonColor,
			PossibilityToSetIssueStatusInComment = item.PossibilityToSetIssueStatusInComment,
			IssueCategoryTextColor = item.IssueCategoryTextColor,
			PossibilityToAddCommentToCloseIssue = item.PossibilityToAddCommentToCloseIssue,
			PossibilityToAddCommentToCloseIssueAsInternalEntry = item.PossibilityToAddCommentToCloseIssueAsInternalEntry,
			ShowIssueCommentsExpanded = item.ShowIssueCommentsExpanded,
			ShowIssueCommentsFromSubIssues = item.ShowIssueCommentsFromSubIssues,
			ShowIssueCommentsFromSubIssuesForUser = item.ShowIssueCommentsFromSubIssuesForUser,
			ShowArticlesInCategories = item.ShowArticlesInCategories,
			PossibilityToSelectIssueCommentType = item.PossibilityToSelectIssueCommentType,
			AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled = item.AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled,
			ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled = item.ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled,
			ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled = item.ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled,
			AllowAssigningOnlyOneAssignee = item.AllowAssigningOnlyOneAssignee,
		});
	}

	[HttpPost]
	public async Task<IActionResult> UserInterfaceGeneral(UserInterfaceGeneralConfigurationDto model)
	{
		var result = await apiContext.Configuration.UpdateUserInterfaceGeneralConfiguration(model);

		// On success, a shared "Saved..." notice is shown. Otherwise the API's formatted messages
		// are shown at Danger level, or a generic text when the response has no metadata messages.
		if (result.IsSuccess) await Notify(_sharedLocalizer["Saved..."].Value);
		else await Notify(result?.Metadata?.GetMessagesFormatted() ?? _sharedLocalizer["Something went wrong..."].Value, Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Danger);

		return PartialView(mapper.Map<UserInterfaceGeneralConfigurationVM>(model));
	}

	#endregion UserInterfaceGeneral

	[HttpGet]
	public async Task<string> GetMenuLogo(bool alternative = false)
	{
		// Returns the menu logo value for the user's DralaDex as a plain string. alternative
		// selects the alternative logo.
		return await apiContext.Configuration.GetMenuLogo(User.GetDralaDexId()!.Value, alternative);
	}

	[HttpGet]
	[AllowAnonymous]
	public async Task<string> GetLoginBackground(Guid tenantId)
	{
		// Returns the login background for the tenant given in the request, so it needs no
		// signed-in user.
		return await apiContext.Configuration.GetLoginBackground(tenantId);
	}

	#region WarehouseDocumentConfiguration

	[HttpGet]
	public async Task<IActionResult> WarehouseDocuments()
	{
		// Warehouse document settings are read through a dedicated call and mapped into a partial
		// view model.
		var item = await apiContext.Configuration.GetWarehouseDocument();
		return PartialView(mapper.Map<WarehouseDocumentConfigurationVM>(item));
	}

	[HttpGet]
	public async Task<IActionResult> ItemStylePartial()
	{
		// Returns an empty item style form by explicit path, used to add one style row on the
		// Styles page.
		return PartialView("~/Views/Configurations/_ItemStylePartialView.cshtml", new ItemStyleVM());
	}

	[HttpGet]
	[AllowAnonymous]
	public async Task<bool> GetCreateAnonymousIssuesFromLoginPageOn(Guid? tenantId)
	{
		// Reports whether anonymous issues may be created from the login page. The tenant id may
		// be null.
		return await apiContext.Configuration.GetCreateAnonymousIssuesFromLoginPageOn(tenantId);
	}

	[HttpPost]
	public async Task<IActionResult> WarehouseDocuments(WarehouseDocumentConfigurationVM model)
	{
		// API errors in the result are copied into ModelState first, so the "Updated
		// configuration" notice appears only when the save produced no errors.
		var result = await apiContext.Configuration.UpdateConfiguration(mapper.Map<WarehouseDocumentConfigurationDto>(model));

		ApplyModelErrors(result);

		if (ModelState.IsValid)
		{
			await Notify(_localizer["Updated configuration"].Value);
		}

		return PartialView(model);
	}

	#endregion WarehouseDocumentConfiguration

	#region Agent Desktop Configuration Templates

	[HttpGet]
	public async Task<IActionResult> AgentDesktopConfigurationTemplates(Guid? configurationGroupId = null, int tabIndex = 0)
	{
		// The agent desktop template defines which keys the page edits. Its id is sent back with
		// the values on POST.
		var conf = await apiContext.ConfigurationTemplates.GetAsync(ConfigurationKey.AgentDesktop);

		// Guid.Empty is passed when no group id is given. If the lookup returns null or a group
		// with an empty id, the first top-level group is used instead, and it stays null when
		// there are no groups.
		var group = await apiContext.ConfigurationGroup.GetAsync(configurationGroupId ?? Guid.Empty);
		if (group is null || group.Id == Guid.Empty)
		{
			var groups = await apiContext.ConfigurationGroup.GetAllForParentAsync(null);
			group = groups.FirstOrDefault();
		}

		// TabIndex selects which tab the partial opens on. Initialize must be awaited before
		// rendering, because it loads the remaining data through apiContext.
		var vm = new AgentDesktopConfigurationVM(conf, group)
		{
			TabIndex = tabIndex
		};

		await vm.Initialize(apiContext);

		return PartialView(vm);
	}

	[HttpPost]
	public async Task<IActionResult> AgentDesktopConfigurationTemplates(AgentDesktopConfigurationVM model)
	{
		if (!ModelState.IsValid) return View(model);

		var conf = await apiContext.ConfigurationTemplates.GetAsync(ConfigurationKey.AgentDesktop);

		// Every posted key and value becomes one ConfigurationDto, and each entry carries the
		// selected group id as well as the command itself. Override is passed through unchanged.
		var command = new UpdateConfigurationCommand()
		{
			ConfigurationTemplateId = conf.Id,
			ConfigurationGroupId = model.Configuration.SelectedConfigurationGroupId,
			Values = model.Configuration.KeyValues
				.ToList()
				.ConvertAll(x => new ConfigurationDto()
				{
					Key = x.Key,
					Value = x.Value,
					Override = x.Override,
					ConfigurationGroupId = model.Configuration.SelectedConfigurationGroupId,
				})
		};

		var res = await apiContext.Configuration.UpdateAsync(command, Guid.Empty);

		// Errors in the update result are mapped onto the matching form fields before the partial
		// is rendered again.
		model.Configuration.ApplyErrorsToModelState(ModelState, res);

		return PartialView(model);
	}

	#endregion Agent Desktop Configuration Templates

	#region Agent Desktop Version

	[HttpGet]
	public async Task<IActionResult> AgentDesktopVersion()
	{
		// Seven configuration keys are requested at once and each is then picked out by key. A key
		// absent from the result leaves its property null.
		var confValues = await apiContext.Configuration.GetConfigurationKeyValueList(new() { "AgentVersionCurrent", "AgentLinuxDebVersionCurrent", "AgentLinuxTarVersionCurrent", "AgentVersionFileResourceId", "AgentLinuxDebVersionFileResourceId", "AgentLinuxTarVersionFileResourceId", ConfigurationKey.WebApiBaseURL });
		// The server key fingerprint is only put into the installer parameters when the call
		// succeeded. Otherwise it is null.
		var fingerPrint = await apiContext.WindowsAgent.GetServerKeyFingerprint();
		var agentDesktopVersionVM = new AgentDesktopVersionVM()
		{
			CurrentVersion = confValues.FirstOrDefault(x => x.Key == "AgentVersionCurrent")?.Value,
			CurrentLinuxDebVersion = confValues.FirstOrDefault(x => x.Key == "AgentLinuxDebVersionCurrent")?.Value,
			CurrentLinuxTarVersion = confValues.FirstOrDefault(x => x.Key == "AgentLinuxTarVersionCurrent")?.Value,
			FileResourceId = confValues.FirstOrDefault(x => x.Key == "AgentVersionFileResourceId")?.Value,
			LinuxDebFileResourceId = confValues.FirstOrDefault(x => x.Key == "AgentLinuxDebVersionFileResourceId")?.Value,
			LinuxTarFileResourceId = confValues.FirstOrDefault(x => x.Key == "AgentLinuxTarVersionFileResourceId")?.Value,
			InstallerParameters = new InstallerParametersVM
			{
				ApiClientBaseAddress = confValues.FirstOrDefault(x => x.Key == ConfigurationKey.WebApiBaseURL)?.Value,
				DralaDexId = User.GetDralaDexId()?.ToString(),
				ServerKeyFingerprint = fingerPrint.IsSuccess ? fingerPrint.Content : null
			}
		};

		return PartialView(agentDesktopVersionVM);
	}

	/// <summary>
	/// Agent installers can be large, so the request size limit is lifted and multipart bodies and
	/// form values are allowed up to 400,000,000 bytes.
	/// </summary>
	[HttpPost]
	[DisableRequestSizeLimit]
	[RequestFormLimits(MultipartBodyLengthLimit = 400000000, ValueLengthLimit = 400000000)]
	public async Task<IActionResult> AgentDesktopVersion(AgentDesktopVersionVM model)
	{
		if (!ModelState.IsValid) return View(model);

		UpdateConfigurationCommand command = new();

		// For each uploaded installer, the version is taken from its file name and the file is
		// stored for the user's DralaDex. Only after a successful upload is the previous resource
		// removed, and any error during removal is ignored. The Linux deb and tar installers
		// follow the same steps with their own keys.
		if (model.AgentFile != null)
		{
			string? version = model.GetVersionFromAgentFile(model.AgentFile?.FileName);
			var response = await apiContext.FileResources.UploadFile(model.AgentFile, dralaDexId: User.GetDralaDexId()!.Value);
			if (response.IsSuccess && !string.IsNullOrWhiteSpace(model.FileResourceId))
			{
				try { await apiContext.FileResources.RemoveFile(Guid.Parse(model.FileResourceId)); } catch { }
			}
			Guid? fileResourceId = response.Content?.Id;
			// Two entries are added only when the upload succeeded and returned an id: the current
			// version and the new file resource id.
			if (response.IsSuccess && fileResourceId.HasValue)
			command.Values.AddRange(new[] {
				new ConfigurationDto { Key = "AgentVersionCurrent", Value = version },
				new ConfigurationDto { Key = "AgentVersionFileResourceId", Value = fileResourceId.ToString() }
			});
		}

		if (model.AgentLinuxDebFile != null)
		{
			string? version = model.GetVersionFromAgentFile(model.AgentLinuxDebFile?.FileName);
			var response = await apiContext.FileResources.UploadFile(model.AgentLinuxDebFile, dralaDexId: User.GetDralaDexId()!.Value);
			if (response.IsSuccess && !string.IsNullOrWhiteSpace(model.LinuxDebFileResourceId))
			{
				try { await apiContext.FileResources.RemoveFile(Guid.Parse(model.LinuxDebFileResourceId)); } catch { }
			}
			Guid? fileResourceId = response?.Content?.Id;
			if (response!.IsSuccess && fileResourceId.HasValue)
			command.Values.AddRange(new[] {
				new ConfigurationDto { Key = "AgentLinuxDebVersionCurrent", Value = version },
				new ConfigurationDto { Key = "AgentLinuxDebVersionFileResourceId", Value = fileResourceId.ToString() }
			});
		}

		if (model.AgentLinuxTarFile != null)
		{
			var response = await apiContext.FileResources.UploadFile(model.AgentLinuxTarFile, dralaDexId: User.GetDralaDexId()!.Value);
			string? version = model.GetVersionFromAgentFile(model.AgentLinuxTarFile?.FileName);
			if (response.IsSuccess && !string.IsNullOrWhiteSpace(model.LinuxTarFileResourceId))
			{
				try { await apiContext.FileResources.RemoveFile(Guid.Parse(model.LinuxTarFileResourceId)); } catch { }
			}
			Guid? fileResourceId = response?.Content?.Id;
			if (response!.IsSuccess && fileResourceId.HasValue)
			command.Values.AddRange(new[] {
				new ConfigurationDto { Key = "AgentLinuxTarVersionCurrent", Value = version },
				new ConfigurationDto { Key = "AgentLinuxTarVersionFileResourceId", Value = fileResourceId.ToString() }
			});
		}

		// Settings are written only if at least one upload produced entries. The page then
		// redirects to the GET so it shows the newly stored versions.
		if (command.Values.Any())
		{
			await apiContext.Configuration.UpdateAsync(command, Guid.Empty);
			return RedirectToAction("AgentDesktopVersion");
		}

		// When no file was sent or every upload failed, the partial is rendered again with the
		// posted model and nothing is saved.
		return PartialView(model);
	}

	#endregion Agent Desktop Version

	#region Agent Desktop Configuration Assignments

	[HttpGet]
	public async Task<IActionResult> AgentDesktopConfigurationAssignments(Guid? organizationId = null, bool wrongPassword = false, int? tabIndex = 0)
	{
		var model = new AgentDesktopConfigurationAssignmentsVM();
		// Without an organization id, the first organization of type OurOrganization is used. If
		// there is none, the id stays null and the structure grids get Guid.Empty through
		// GetValueOrDefault.
		model.OrganizationId = organizationId ?? (await apiContext.Organizations.GetAllWithSystemCodeForListAsync(Request, OrganizationTypeCode.OurOrganization)).Content?.Select(x => (Guid?)x.Id)?.FirstOrDefault();
		model.OrganizationalStructureGrid = new OrganizationalStructureAgentConfigurationGridVM(model.OrganizationId.GetValueOrDefault(), User) { Maximize = true };
		model.OrganizationalStructureGrid.EnableScrollInTabStrip = true;
		model.OrganizationalStructureGrid.AutoFill = true;
		model.LocationStructureGrid = new LocationStructureAgentConfigurationGridVM(model.OrganizationId.GetValueOrDefault(), User) { Maximize = true };
		model.LocationStructureGrid.EnableScrollInTabStrip = true;
		model.LocationStructureGrid.AutoFill = true;
		// The agents grid needs both Initialize and InitializeAssetColumns before the report step
		// below, because its columns come from these calls.
		model.AgentsGrid = new AgentGridVM("AgentAssignedConfGroupGrid", true);
		model.AgentsGrid.Maximize = true;
		model.AgentsGrid.AutoFill = true;
		await model.AgentsGrid.Initialize(apiContext, _sharedLocalizer, agentLocalizer, assetStringLocalizer, mapper);
		await model.AgentsGrid.InitializeAssetColumns(apiContext, _sharedLocalizer);
		model.PersonGrid = new PersonAgentConfigurationGridVM("PersonAssignedConfGroupGrid", model.OrganizationId);
		model.PersonGrid.Maximize = true;
		model.PersonGrid.AutoFill = true;
		model.TabIndex = tabIndex;

		// Each of the four grids goes through the base InitializedGridReport before the partial
		// view is rendered.
		await InitializedGridReport(model.OrganizationalStructureGrid);
		await InitializedGridReport(model.LocationStructureGrid);
		await InitializedGridReport(model.AgentsGrid);
		await InitializedGridReport(model.PersonGrid);

		return PartialView(model);
	}

	#endregion Agent Desktop Configuration Assignments

	#region Agent Desktop GeneralConfiguration

	[HttpGet]
	public async Task<IActionResult> AgentDesktopGeneral()
	{
		// Reads the "agent_desktop_general" section and maps it for the view.
		var item = await apiContext.Configuration.GetSection<AgentDesktopGeneralConfigurationDto>("agent_desktop_general");

		return View(mapper.Map<AgentDesktopGeneralConfigurationVM>(item));
	}

	[HttpPost]
	public async Task<IActionResult> AgentDesktopGeneral(AgentDesktopGeneralConfigurationVM form)
	{
		await apiContext.Configuration.UpdateConfiguration(mapper.Map<AgentDesktopGeneralConfigurationDto>(form));
		return View(form);
	}

	#endregion Agent Desktop General

	[HttpGet]
	public async Task<IActionResult> Updater(string? channel = null)
	{
		// All three reads use the same channel argument. A null channel is passed through as is,
		// and the status, version and changelog stay consistent with each other.
		// The versions are read from the vendor's update server: where it can't be reached, the screen says so.
		PelbefenVersion currentVersion = null;
		// These defaults remain if a call in the try block throws. For example, if Changelog
		// fails, the version and status already fetched stay, the changelog is null, and the
		// exception message becomes a page-level error.
		bool isCurrentVersion = true;
		List<PelbefenVersion> changelog = null;
		try
		{
			currentVersion = await apiContext.DralaDexs.GetCurrentVersion(channel);
			isCurrentVersion = await apiContext.DralaDexs.IsCurrentVersion(channel);
			changelog = await apiContext.DralaDexs.Changelog(channel);
		}
		catch (Exception ex)
		{
			ModelState.AddModelError(string.Empty, ex.Message);
		}
		// A fresh ProgressReportId is generated per page load. The form posts it back, so the
		// update run can report progress under that id.
		var model = new UpdaterConfigurationVM()
		{
			CurrentVersion = currentVersion,
			IsCurrentVersion = isCurrentVersion,
			Changelog = changelog,
			ProgressReportId = Guid.NewGuid(),
			Channel = channel
		};

		return View(model);
	}

	[HttpPost]
	public async Task<IActionResult> Updater(UpdaterConfigurationVM form)
	{
		// Starts the update for the posted channel using the submitted password. A Guid.Empty
		// result is answered with 409 Conflict and no page.
		var result = await apiContext.DralaDexs.DoUpdate(form.ProgressReportId, form.Channel, form.Password);
		if (result == Guid.Empty) return Conflict();
		else
		{
			// After the update starts, version, status and changelog are read again for the same
			// channel. The progress id is kept, so the page keeps following the same run.
			PelbefenVersion currentVersion = await apiContext.DralaDexs.GetCurrentVersion(form.Channel);
			bool isCurrentVersion = await apiContext.DralaDexs.IsCurrentVersion(form.Channel);
			List<PelbefenVersion> changelog = await apiContext.DralaDexs.Changelog(form.Channel);
			var model = new UpdaterConfigurationVM()
			{
				CurrentVersion = currentVersion,
				IsCurrentVersion = isCurrentVersion,
				Changelog = changelog,
				ProgressReportId = form.ProgressReportId,
				Channel = form.Channel
			};

			return View(model);
		}
	}


	#region User Login Password Policy

	[HttpGet]
	public async Task<IActionResult> UserLoginPasswordPolicy()
	{
		// Reads the password policy section and maps it for the view.
		var item = await apiContext.Configuration.GetSection<UserLoginPasswordPolicyConfigurationDto>("user_login_password_policy");
		var model = mapper.Map<UserLoginPasswordPolicyConfigurationVM>(item);
		return View(model);
	}

	[HttpPost]
	public async Task<IActionResult> UserLoginPasswordPolicy(UserLoginPasswordPolicyConfigurationVM form)
	{
		// The form is mapped to the policy DTO and saved, then the posted form is rendered.
		var dto = mapper.Map<UserLoginPasswordPolicyConfigurationDto>(form);
		var result = await apiContext.Configuration.UpdateConfiguration(dto);
		return View(form);
	}

	#endregion User Login Password Policy
}
