/*
 * Exposes the settings API, which reads and writes application configuration entries by delegating
 * almost every request to MediatR handlers. Writes mostly follow one path: the bound DTO's
 * GetValues() flattens it into key/value ConfigurationDto items, which are wrapped in one
 * UpdateConfigurationCommand and sent, and the result is returned with Ok. Reads send a bound
 * query object and pass the reply, cast to ICommandResult, through the inherited GetResult. A few
 * actions differ: the license write decrypts and checks the license first, and the MDM write uses
 * a boolean reply. GetByKey, GetCheckApiClientPermissions and the file-password flag read storage
 * or options directly, without a handler.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.API.Hubs;
using Pelbefen.Web.API.Models;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Configuration.Queries;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AuthorizationOptions = Pelbefen.Web.API.Models.AuthorizationOptions;

namespace Pelbefen.Web.API.Controllers.Settings
{
    /// <summary>
    /// Every action requires an authenticated caller because of the class-level [Authorize];
    /// actions marked [AllowAnonymous] override it and can be called before login. All routes sit
    /// under api/settings/configurations, and the five generic arguments give the base class its
    /// request types.
    /// </summary>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class ConfigurationsController : NewCRUDController<GetConfigurationsListQuery,GetConfigurationQuery,CreateConfigurationCommand,UpdateConfigurationCommand,DeleteConfigurationCommand>
    {
        /// <summary>
        /// Used only by EncryptConfigurationFilePasswords, which opens its own context through it
        /// instead of using the request-scoped _context.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Options snapshot read by GetCheckApiClientPermissions; the value is whatever was bound
        /// to AuthorizationOptions at startup.
        /// </summary>
        private readonly IOptions<AuthorizationOptions> authorizationOptions;

        /// <summary>
        /// The context, mediator and mapper go to the base class, which exposes them as _context
        /// and _mediator to the actions below; only the factory and options are kept here.
        /// </summary>
        public ConfigurationsController(DAOContext context,DAOContextFactory contextFactory, IMediator mediator, IMapper mapper,IConfiguration configuration, IOptions<AuthorizationOptions> authorizationOptions) : base(context, mediator, mapper)
        {
            this.contextFactory = contextFactory;
            _configuration = configuration;
            this.authorizationOptions = authorizationOptions;
        }

         /// <summary>
         /// Anonymous, so the password rules can be fetched before the caller has a session.
         /// </summary>
         [AllowAnonymous]
        [HttpGet("GetPasswordPolicyAsync")]
        public async Task<IActionResult> GetPasswordPolicyAsync()
        {
            // Reuses the inherited list action with the section filter fixed, so callers cannot
            // ask for any other section through this route. UserLoginPasswordPolicyConfiguration
            // writes the values this returns.
            return await base.GetAll(new GetConfigurationsListQuery()
            {
                Section = "user_login_password_policy"
            });
        }

        [HttpGet]
        [Route("KeyValues")]
        public async Task<IActionResult> GetConfigurationKeyValueList([FromQuery] GetConfigurationKeyValueListQuery query)
        {
            // The query is bound from the query string. The `as` cast yields null if a handler
            // returns something other than ICommandResult, and GetResult then receives that null.
            var result = await _mediator.Send(query) as ICommandResult;
            return GetResult(result);
        }
        [HttpPost("UpdateConfiguration")]
        public async Task<IActionResult> UpdateConfiguration([FromBody] GeneralConfigurationDto command)
        {
            // GetValues() is materialized with ToList so the command holds a fixed list. The cast
            // to Command sets the static type that picks the Send overload, and the untyped reply
            // is read back as ICommandResult.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            // Ok always answers 200, with the command result as body, so failure must be read from
            // the result payload. The read actions instead go through GetResult.
            return Ok(result);
        }
        [HttpPost("UpdateSecurityConfiguration")]
        public async Task<IActionResult> UpdateSecurityConfiguration([FromBody] SecurityConfigurationDto command)
        {
            // Same write path as the general settings; which keys are written depends only on what
            // SecurityConfigurationDto.GetValues() yields.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }
         [HttpPost("UpdateLicenseConfiguration")]
        public async Task<IActionResult> UpdateLicenseConfiguration([FromBody] LicenseConfigurationDto command)
        {
            // The license is decoded and checked before anything is stored; any failure returns
            // 400 and the update command is never sent.
            try 
            {
                // Only the first key/value pair is read as the encrypted license text. An empty
                // GetValues() makes First() throw, which the catch turns into the "cannot be read"
                // reply.
                var licenseRaw = command.GetValues().First().Value;

                // The crypto service is built here with both constructor arguments null rather
                // than injected.
                var cryptoService = new BravinexCryptoService(null, null);
                // DecryptLines turns the raw text into a JSON string, which is then deserialized
                // into the license entity. A decryption or JSON error throws and lands in the
                // catch.
                var rawObjectForClient = cryptoService.DecryptLines(licenseRaw);
                var licenseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Pelbefen.Domain.Entities.Licenses.PelbefenLicense>(rawObjectForClient);  
                
                // The license must carry the same DralaDexId as the current context. A mismatch
                // gives the specific 400 message; a JSON body of null leaves licenseObj null, so
                // the property access throws and the generic message is returned instead.
                if(licenseObj.DralaDexId != _context.DralaDexId){
                    return BadRequest("Wrong license, check DralaDexId.");
                }
            }
            catch
            {
                // The bare catch maps every exception from decrypting, parsing or comparing to the
                // same 400, so the caller cannot tell these causes apart.
                return BadRequest("Wrong license, license cannot be read.");
            }

            // Reached only after validation passes; all values from the DTO are stored, including
            // the raw encrypted license text as sent.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }

        [HttpPost()]
        [Route("UpdateRedmineConfiguration")]
        public async Task<IActionResult> UpdateRedmineConfiguration([FromBody] RedmineConfigurationDto command)
        {
            // Keys and value formats come only from RedmineConfigurationDto.GetValues(); this
            // action adds no checks of its own.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateJiraConfiguration")]
        public async Task<IActionResult> UpdateJiraConfiguration([FromBody] JiraConfigurationDto command)
        {
            // Each integration section has its own route and DTO type, so the body shape is
            // validated by model binding before the shared write path runs.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateMeshCommanderConfiguration")]
        public async Task<IActionResult> UpdateMeshCommanderConfiguration([FromBody] MeshCommanderConfigurationDto command)
        {
            // The stored values are taken from the bound DTO unchanged; the command result is
            // returned with 200 whether or not the handler succeeded.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }
        [HttpPost()]
        [Route("UpdateChatGPTConfiguration")]
        public async Task<IActionResult> UpdateChatGPTConfiguration([FromBody] ChatGPTConfigurationDto command)
        {
            // Same unvalidated write path; any rules on these values live in the DTO's GetValues
            // or in the command handler.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }


        [HttpPost()]
        [Route("UpdateLocalizationConfiguration")]
        public async Task<IActionResult> UpdateLocalizationConfiguration([FromBody] LocalizationConfigurationDto command)
        {
            // Writes the localization keys; GetLocalizationConfiguration is the anonymous read of
            // the same area.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateRemoteConnectionConfiguration")]
        public async Task<IActionResult> UpdateRemoteConnectionConfiguration([FromBody] RemoteConnectionConfigurationDto command)
        {
            // Same flatten, send and Ok sequence, here for the remote connection DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateStylesConfiguration")]
        public async Task<IActionResult> UpdateStylesConfiguration([FromBody] StylesConfigurationDto command)
        {
            // The style values written here are the ones the anonymous branding and theme reads
            // below serve.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateAttachmentConfiguration")]
        public async Task<IActionResult> UpdateAttachmentConfiguration([FromBody] AttachmentConfigurationDto command)
        {
            // Writes attachment settings; GetAttachmentConfiguration reads them back, also without
            // login.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateAgentDesktopGeneralConfiguration")]
        public async Task<IActionResult> UpdateAgentDesktopGeneralConfiguration([FromBody] AgentDesktopGeneralConfigurationDto command)
        {
            // Same write path, here for the agent desktop general DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateOrganizationConfiguration")]
        public async Task<IActionResult> UpdateOrganizationConfiguration([FromBody] OrganizationConfigurationDto command)
        {
            // Same write path, here for the organization DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateAuthenticationConfiguration")]
        public async Task<IActionResult> UpdateAuthenticationConfiguration([FromBody] AuthenticationConfigurationDto command)
        {
            // Writes the authentication section; the anonymous flag reads further down report what
            // this stores.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateAnonymousPortalConfiguration")]
        public async Task<IActionResult> UpdateAnonymousPortalConfiguration([FromBody] AnonymousPortalConfigurationDto command)
        {
            // Writes the values that GetAnonymousPortalConfiguration later serves without login.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }

        [HttpPost()]
        [Route("UpdateMDMConfiguration")]
        public async Task<IActionResult> UpdateMDMConfiguration([FromBody] UpdateMDMConfigurationCommand command)
        {
            // Unlike the other writes, the bound command is sent as is, without
            // UpdateConfigurationCommand, and its reply is used as a bool.
            var result = await _mediator.Send(command);

            // true gives 200 with an empty body, and false gives a bare 500; no result object
            // reaches the caller either way.
            if (result)
                return Ok();

            return StatusCode(500);
        }

        [HttpPost()]
        [Route("UserLoginPasswordPolicyConfiguration")]
        public async Task<IActionResult> UserLoginPasswordPolicyConfiguration([FromBody] UserLoginPasswordPolicyConfigurationDto command)
        {
            // Stores the values that GetPasswordPolicyAsync later reads back from the same
            // section.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }
        [HttpPost()]
        [Route("CRUConfiguration")]
        public async Task<IActionResult> CRUConfiguration([FromBody] CRUConfigurationDto command)
        {
            // Same write path, here for CRUConfigurationDto.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }
        [HttpPost()]
        [Route("ProgetMDMConfiguration")]
        public async Task<IActionResult> ProgetMDMConfiguration([FromBody] ProgetMDMConfigurationDto command)
        {
            // Stored through the generic UpdateConfigurationCommand, unlike
            // UpdateMDMConfiguration, which sends its own command type.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);

        }
        [HttpGet("GetLicense")]
        [AllowAnonymous]
        public async Task<IActionResult> GetLicense([FromQuery] GetLicenseQuery command)
        {
            // Anonymous, so license data can be read before login; the query type is named command
            // but is only forwarded.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);


        }
        [HttpGet("GetLicenseUse")]
        public async Task<IActionResult> GetLicenseUse([FromQuery] GetLicenseUseQuery q)
        {
            // Needs authentication, unlike GetLicense, though it goes through the same
            // send-and-GetResult path.
            var result = await _mediator.Send(q) as ICommandResult;
            return GetResult(result);


        }
        [HttpGet("GetLogo")]
        [AllowAnonymous]
        public async Task<IActionResult> GetLogo([FromQuery] GetLogoQuery command)
        {
            // The logo and background reads below are all anonymous, so the login page can be
            // branded before a session exists.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetMenuLogo")]
        [AllowAnonymous]
        public async Task<IActionResult> GetMenuLogo([FromQuery] GetMenuLogoQuery command)
        {
            // Same anonymous forwarding, using the menu logo query type.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetLoginBackgroundFullScreen")]
        [AllowAnonymous]
        public async Task<IActionResult> GetLoginBackgroundFullScreen([FromQuery] GetLoginBackgroundFullScreenQuery command)
        {
            // Same anonymous forwarding, using the full-screen login background query.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetLoginBackground")]
        [AllowAnonymous]
        public async Task<IActionResult> GetLoginBackground([FromQuery] GetLoginBackgroundQuery command)
        {
            // Same anonymous forwarding, using the login background query.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetLoginLogoAlt")]
        [AllowAnonymous]
        public async Task<IActionResult> GetLogoAlt([FromQuery] GetLoginLogoAltQuery command)
        {
            // The C# method is GetLogoAlt, but it is reached by the GetLoginLogoAlt route in its
            // attribute.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetMenuLogoAlt")]
        [AllowAnonymous]
        public async Task<IActionResult> GetMenuLogoAlt([FromQuery] GetMenuLogoAltQuery command)
        {
            // Same anonymous forwarding, using the alternate menu logo query.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetLoginBackgroundAlt")]
        [AllowAnonymous]
        public async Task<IActionResult> GetLoginBackgroundAlt([FromQuery] GetLoginBackgroundAltQuery command)
        {
            // Same anonymous forwarding, using the alternate login background query.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }        [HttpGet("GetMenuTitle")]
        [AllowAnonymous]
        public async Task<IActionResult> GetMenuTitle([FromQuery] GetMenuTitleQuery command)
        {
            // Same anonymous forwarding, using the menu title query.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetFaviconAndPageTitle")]
        [AllowAnonymous]
        public async Task<IActionResult> GetTheme([FromQuery] GetFaviconAndPageTitleQuery command)
        {
            // One of three GetTheme overloads; C# keeps them apart by parameter type, and routing
            // picks one by its attribute path, here GetFaviconAndPageTitle.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetLocalizationConfiguration")]
        [AllowAnonymous]
        public async Task<IActionResult> GetTheme([FromQuery] GetLocalizationConfigurationQuery command)
        {
            // The GetTheme overload reached by GetLocalizationConfiguration; it binds a
            // GetLocalizationConfigurationQuery.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }
        [HttpGet("GetTheme")]
        [AllowAnonymous]
        public async Task<IActionResult> GetTheme([FromQuery] GetThemeQuery command)
        {
            // The GetTheme overload that actually serves the GetTheme route.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetIsPriorityMatrixOn")]
        public async Task<IActionResult> GetIsPriorityMatrixOn([FromQuery] GetIsPriorityMatrixOnQuery command)
        {
            // Authenticated read of the flag that UpdateIsPriorityMatrixOn writes.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetHideNotifficationsForClient")]
        public async Task<IActionResult> GetHideNotifficationsForClient([FromQuery] GetHideNotifficationsForClientQuery command)
        {
            // Authenticated read forwarded to its handler unchanged.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetAgentIdentificationFields")]
        public async Task<IActionResult> GetAgentIdentificationFields([FromQuery] GetAgentIdentificationFieldsQuery command)
        {
            // Reads the identification fields that UpdateAgentIdentificationFields stores.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateIsPriorityMatrixOn/{value}")]
        public async Task<IActionResult> UpdateIsPriorityMatrixOn(bool value)
        {

            // The value comes from the route segment, so POST .../UpdateIsPriorityMatrixOn/true
            // binds true. bool.ToString() then stores the text "True" (or "False"), with a capital
            // letter, under the one key. A segment that is not a bool fails route binding before
            // this code runs.
            var result = await _mediator.Send(
                            new UpdateConfigurationCommand
                            {
                                Values = new List<ConfigurationDto>
                                {
                                    new ConfigurationDto {Key = ConfigurationKey.IsPriorityMatrixOn, Value = value.ToString() }
                                }
                            }
                            ) as ICommandResult;

            // 200 is returned with the command result whatever the handler reported.
            return Ok(result);
        }

      
        [HttpGet("GetDomainAccountsSSOOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetDomainAccountsSSOOn([FromQuery] GetDomainAccountsSSOOnQuery command)
        {
            // Anonymous, so the login page can decide whether to offer domain single sign-on.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetGoogleAccountAuthorizationOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetGoogleAccountAuthorizationOn([FromQuery] GetGoogleAccountAuthorizationOnQuery command)
        {
            // When the query string has no DralaDexId it binds as null, and the request gets 400
            // before the handler is called.
            if (command.DralaDexId == null)
            {
                return BadRequest("tenantId is required");
            }
            // Only reached with a DralaDexId present, so the handler always receives a non-null
            // id.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetMicrosoftAccountAuthorizationOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetMicrosoftAccountAuthorizationOn([FromQuery] GetMicrosoftAccountAuthorizationOnQuery command)
        {
            // Same id guard as the other provider checks; the text of the 400 message is shared by
            // all four.
            if (command.DralaDexId == null)
            {
                return BadRequest("tenantId is required");
            }
            // Only reached with a DralaDexId present.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetSamlAccountAuthorizationOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetSamlAccountAuthorizationOn([FromQuery] GetSamlAccountAuthorizationOnQuery command)
        {
            // Same null guard before the SAML flag is read.
            if (command.DralaDexId == null)
            {
                return BadRequest("tenantId is required");
            }
            // Only reached with a DralaDexId present.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetOpenIdConnectAccountAuthorizationOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetOpenIdConnectAccountAuthorizationOn([FromQuery] GetOpenIdConnectAccountAuthorizationOnQuery command)
        {
            // Same null guard before the OpenID Connect flag is read.
            if (command.DralaDexId == null)
            {
                return BadRequest("tenantId is required");
            }
            // Only reached with a DralaDexId present.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetCheckApiClientPermissions")]
        [AllowAnonymous]
        public bool GetCheckApiClientPermissions()
        {
            // Returns a bare bool, serialized as JSON true or false, instead of an ICommandResult
            // envelope. It comes from options rather than from stored configuration, so a settings
            // write does not change it.
            return authorizationOptions.Value.CheckApiClientPermissions;
        }

        [HttpGet("GetEncryptConfigurationFilePasswords")]
        [AllowAnonymous]
        public async Task<bool> EncryptConfigurationFilePasswords()
        {
            // `using var` disposes this separate context when the method returns, so it never
            // shares state with the request's _context.
            using var context = contextFactory.CreateContextForSystem();
            // Reads one boolean configuration entry directly from storage; the result is returned
            // as a plain bool, not wrapped by GetResult.
            var encryptConfigurationFilePasswords = await context.Configuration.GetBoolValue(ConfigurationKey.SecurityConfigurationFileEncryptPasswords);

            return encryptConfigurationFilePasswords;
        }
        [HttpGet("GetAutomaticAuthenticationType")]
        [AllowAnonymous]
        public async Task<IActionResult> GetAutomaticAuthenticationType([FromQuery] GetAutomaticAuthenticationTypeQuery command)
        {
            // The three automatic authentication reads are anonymous, so a client can choose a
            // sign-in method before it has credentials.
            var result = await _mediator.Send(command) as ICommandResult;

            return GetResult(result);
        }

        [HttpGet("GetAutomaticDomainAccountAuthentication")]
        [AllowAnonymous]
        public async Task<IActionResult> GetAutomaticDomainAccountAuthentication([FromQuery] GetAutomaticDomainAccountAuthenticationQuery command)
        {
            // Same anonymous forwarding, using the automatic domain account query.
            var result = await _mediator.Send(command) as ICommandResult;

            return GetResult(result);
        }

        [HttpGet("GetAutomaticDomainAccountAuthenticationWithAgent")]
        [AllowAnonymous]
        public async Task<IActionResult> GetAutomaticDomainAccountAuthenticationWithAgent([FromQuery] GetAutomaticDomainAccountAuthenticationWithAgentQuery command)
        {
            // Same anonymous forwarding, using the agent variant of the domain account query.
            var result = await _mediator.Send(command) as ICommandResult;

            return GetResult(result);
        }
        [HttpGet("GetAssetMask")]
        public async Task<IActionResult> GetAssetMask([FromQuery] GetAssetMaskQuery command)
        {
            // Reads the single mask that UpdateAssetMask writes; GetAssetMasks below covers the
            // multi-mask DTO.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateAssetMask")]
        public async Task<IActionResult> UpdateAssetMask(string assetMask)
        {

            // assetMask has no [FromBody], so under [ApiController] it binds from the query
            // string; if it is absent the ConfigurationDto is sent with a null Value.
            var result = await _mediator.Send(
                            new UpdateConfigurationCommand
                            {
                                Values = new List<ConfigurationDto>
                                {
                                    new ConfigurationDto {Key = ConfigurationKey.AssetMask, Value = assetMask }
                                }
                            }
                            ) as ICommandResult;

            return Ok(result);
        }

        [HttpPost("UpdateAgentIdentificationFields")]
        public async Task<IActionResult> UpdateAgentIdentificationFields(string agentIdentificationFields)
        {

            // The string goes in unchanged as the value of the WindowsAgentIdentification_Params
            // key, bound from the query string like assetMask.
            var result = await _mediator.Send(
                            new UpdateConfigurationCommand
                            {
                                Values = new List<ConfigurationDto>
                                {
                                    new ConfigurationDto {Key = ConfigurationKey.WindowsAgentIdentification_Params, Value = agentIdentificationFields }
                                }
                            }
                            ) as ICommandResult;

            return Ok(result);
        }

        [HttpGet("GetIssueConfirmationConfiguration")]
        public async Task<IActionResult> GetIssueConfirmationConfiguration([FromQuery] GetIssueConfirmationQuery command)
        {
            // Authenticated read that pairs with UpdateIssueConfirmationConfiguration.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetAnonymousPortalConfiguration")]
        [AllowAnonymous]
        public async Task<IActionResult> GetAnonymousPortalConfiguration([FromQuery] GetAnonymousPortalConfigurationQuery command)
        {
            // The anonymous read of the values written by UpdateAnonymousPortalConfiguration.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateIssueConfirmationConfiguration")]
        public async Task<IActionResult> UpdateIssueConfirmationConfiguration([FromBody] IssueConfirmationConfigurationDto command)
        {
            // Same flatten, send and Ok sequence, using the issue confirmation DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }
        
        [HttpGet("GetAssetMasks")]
        public async Task<IActionResult> GetAssetMasks([FromQuery] GetAssetMasksConfigurationQuery command)
        {
            // Reads the masks that UpdateAssetMasks stores.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateAssetMasks")]
        public async Task<IActionResult> UpdateAssetMasks([FromBody] AssetMaskConfigurationDto command)
        {
            // Same write path, using AssetMaskConfigurationDto.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }

        [HttpGet("GetProtocolsSavingConfiguration")]
        public async Task<IActionResult> GetProtocolsSavingConfiguration([FromQuery] GetProtocolsSavingConfigurationQuery command)
        {
            // Authenticated read forwarded to its handler.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateProtocolsSavingConfiguration")]
        public async Task<IActionResult> UpdateProtocolsSavingConfiguration([FromBody] ProtocolsSavingConfigurationDto command)
        {
            // Same write path, using the protocol saving DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }
        

        [HttpGet("GetByKey")]
        public async Task<IActionResult> GetByKey(string key)
        {
            // Reads straight from the configuration repository without MediatR, so any
            // handler-side processing of values is skipped.
            var configurationResult = await _context.Configuration.GetByKey(key);
            // A null or empty Data result is not an error: the response holds a one-element list
            // containing null, so callers always get the same shape.
            if(configurationResult.Data is null || !configurationResult.Data.Any())
            {
                // Wrapping the single value in DataAccessResult and CommandResult gives the reply
                // the same envelope that GetResult produces for handler replies.
                return GetResult(new CommandResult(new DataAccessResult<string>(new List<string> { null })));
            }
            // If several entries match the key, only the first one's Value is returned; for two
            // rows with values "a" and "b", the reply holds just "a".
            return GetResult(new CommandResult(new DataAccessResult<string>(new List<string> { configurationResult.Data.First().Value})));
        }

        [HttpGet("GetFileRepositoryConfiguration")]
        public async Task<IActionResult> GetFileRepositoryConfiguration([FromQuery] GetFileRepositoryConfigurationQuery command)
        {
            // Authenticated read that pairs with UpdateFileRepositoryConfiguration.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateFileRepositoryConfiguration")]
        public async Task<IActionResult> UpdateFileRepositoryConfiguration([FromBody] FileRepositoryConfigurationDto command)
        {
            // Same write path, using the file repository DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }

        [HttpGet("GetIssueGeneralConfiguration")]
        public async Task<IActionResult> GetIssueGeneralConfiguration([FromQuery] GetIssueGeneralConfigurationQuery command)
        {
            // Authenticated read that pairs with UpdateIssueGeneralConfiguration.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateIssueGeneralConfiguration")]
        public async Task<IActionResult> UpdateIssueGeneralConfiguration([FromBody] IssueGeneralConfigurationDto command)
        {
            // Same write path, using the issue general DTO.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }

        [HttpGet("GetUserInterfaceGeneralConfiguration")]
        public async Task<IActionResult> GetUserInterfaceGeneralConfiguration([FromQuery] GetUserInterfaceGeneralConfigurationQuery command)
        {
            // Reads the values written by the UpdateIssueCategoryDescriptionConfiguration action
            // below, which binds the same user interface DTO.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateIssueCategoryDescriptionConfiguration")]
        public async Task<IActionResult> UpdateIssueCategoryDescriptionConfiguration([FromBody] UserInterfaceGeneralConfigurationDto command)
        {
            // Stores whatever keys UserInterfaceGeneralConfigurationDto.GetValues() yields,
            // through the shared write path.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }

        [HttpGet("GetMobileAgentConfigurationCode")]
        public async Task<IActionResult> GetMobileAgentConfigurationCode([FromQuery] GetMobileAgentConfigurationCodeQuery query)
        {
            // One of two overloads named GetMobileAgentConfigurationCode; this one binds the
            // singular query type.
            var result = await _mediator.Send(query) as ICommandResult;
            return GetResult(result);
        }
        [HttpGet("GetMobileAppConfigurationCode")]
        public async Task<IActionResult> GetMobileAppConfigurationCode([FromQuery] GetMobileAppConfigurationCodeQuery query)
        {
            // Forwards the mobile app query the same way as the agent code read.
            var result = await _mediator.Send(query) as ICommandResult;
            return GetResult(result);
        }
        [HttpGet("GetMobileAgentConfigurationCodes")]
        public async Task<IActionResult> GetMobileAgentConfigurationCode([FromQuery] GetMobileAgentConfigurationCodesQuery query)
        {
            // The plural route reaches this overload, told apart from the singular one by its
            // GetMobileAgentConfigurationCodesQuery parameter.
            var result = await _mediator.Send(query) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetMDMConfiguration")]
        public async Task<IActionResult> GetMDMConfiguration(
           [FromQuery] GetMDMConfigurationQuery query)
        {
            // Reads through the mediator, unlike UpdateMDMConfiguration, whose reply is a bare
            // bool rather than an ICommandResult.
            var result = await _mediator.Send(query) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetCMDBConfiguration")]
        public async Task<IActionResult> GetCMDBConfiguration([FromQuery] GetCMDBConfigurationQuery query)
        {
            // Authenticated read forwarded to its handler.
            var result = await _mediator.Send(query) as ICommandResult;
            return GetResult(result);
        }


        [HttpGet("GetIsResetPasswordOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetIsResetPasswordOn([FromQuery] GetIsResetPasswordOnQuery command)
        {
            // Anonymous, so the login page can decide whether to show password reset.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetCreateAnonymousIssuesFromLoginPageOn")]
        [AllowAnonymous]
        public async Task<IActionResult> GetCreateAnonymousIssuesFromLoginPageOn([FromQuery] GetCreateAnonymousIssuesFromLoginPageOnQuery command)
        {
            // Anonymous, so the login page can offer issue creation without a session.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetAttachmentConfiguration")]
        [AllowAnonymous]
        public async Task<IActionResult> GetAttachmentConfiguration([FromQuery] GetAttachmentConfigurationQuery command)
        {
            // Anonymous read of the values written by UpdateAttachmentConfiguration.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetAgentResetPasswordToken")]
        public async Task<IActionResult> GetAgentResetPasswordToken([FromQuery] GetAgentResetPasswordTokenQuery command)
        {
            // Requires authentication; the token comes from the handler and is returned through
            // GetResult.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetConfigurationValue")]
        public async Task<IActionResult> GetConfigurationValue([FromQuery] GetConfigurationValueQuery command)
        {
            // Unlike GetByKey, this lookup goes through a handler, so its result shape and
            // filtering are set there.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }


        [HttpGet("GetDisable2FactorAuthentication")]
        public async Task<IActionResult> GetDisable2FactorAuthentication([FromQuery] GetDisable2FactorAuthenticationQuery command)
        {
            // Authenticated read forwarded to its handler.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetWarehouseDocumentConfiguration")]
        public async Task<IActionResult> GetWarehouseDocumentConfiguration([FromQuery] GetWarehouseDocumentConfigurationQuery command)
        {
            // Reads the values that UpdateWarehouseDocumentConfiguration stores.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpGet("GetAgentDesktopConfiguration")]
        public async Task<IActionResult> GetAgentDesktopConfiguration([FromQuery] GetAgentDesktopConfigurationQuery command)
        {
            // Reads the agent desktop settings, part of which
            // UpdateAgentDesktopGeneralConfiguration writes.
            var result = await _mediator.Send(command) as ICommandResult;
            return GetResult(result);
        }

        [HttpPost("UpdateWarehouseDocumentConfiguration")]
        public async Task<IActionResult> UpdateWarehouseDocumentConfiguration([FromBody] WarehouseDocumentConfigurationDto command)
        {
            // Last of the DTO-based writes; like the others, it answers 200 with the command
            // result whatever happened in the handler.
            var result = await _mediator.Send(new UpdateConfigurationCommand() { Values = command.GetValues().ToList() } as Command) as ICommandResult;
            return Ok(result);
           
        }




    }
}
