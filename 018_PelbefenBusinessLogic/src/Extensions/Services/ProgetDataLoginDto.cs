/*
 * Record that Newtonsoft.Json fills from the login response returned by ProgetApiClient.Login,
 * mapping the lowercase token, defaultTenantAlias and chatEnabled keys onto the positional members
 * through JsonProperty attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    public record ProgetDataLoginDto(string Token, string? DefaultTenantAlias, bool ChatEnabled)
    {
        [Newtonsoft.Json.JsonProperty("token")]
        public string Token { get; init; } = Token;

        [Newtonsoft.Json.JsonProperty("defaultTenantAlias")]
        public string DefaultTenantAlias { get; init; } = DefaultTenantAlias;

        [Newtonsoft.Json.JsonProperty("chatEnabled")]
        public bool ChatEnabled { get; init; } = ChatEnabled;
    }
}
