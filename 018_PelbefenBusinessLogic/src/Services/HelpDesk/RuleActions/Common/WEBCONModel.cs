/*
 * Plain data shapes for a token exchange: a request with client id, secret and scope, and a
 * response carrying the token.
 */
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public class WebconTokenResponseDto
    {
        public string Token { get; set; }
    }

    class WebconAuthRequestDto
    {
        public required string ClientSecret { get; set; }
        public required string ClientId { get; set; }
        public required string Scope { get; set; }
    }
}
