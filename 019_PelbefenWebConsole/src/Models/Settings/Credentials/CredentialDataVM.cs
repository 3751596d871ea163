/*
 * Abstract base for the credential setting view models. It gives each subclass a Type string and
 * supplies a factory that maps a CredentialType to a new, default-filled subclass. Model binding
 * for the base type goes through AbstractModelBinder.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.CredentialDatas;

namespace Pelbefen.Web.Console.Models.Settings.Credentials
{
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class CredentialDataVM
    {
        [JsonIgnore]
        public string Type => GetType().ToString();

        /// <summary>
        /// Any CredentialType other than the four handled here throws NotImplementedException.
        /// </summary>
        public static CredentialDataVM FromType(CredentialType credentialType) => credentialType switch
        {
            CredentialType.Google => new GoogleChatCredentialDataVM(),
            CredentialType.Microsoft => new MicrosoftTeamsCredentialDataVM(),
            CredentialType.Saml => new SamlCredentialDataVM(),
            CredentialType.OpenIdConnect => new OpenIdConnectCredentialDataVM(),
            _ => throw new NotImplementedException()
        };
    }
}
