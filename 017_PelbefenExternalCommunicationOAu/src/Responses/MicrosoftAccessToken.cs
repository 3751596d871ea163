/*
 * Turns a JSON token-endpoint reply into a token object whose expiry is fixed when it is parsed.
 * The raw reply type is internal, and only FromString and the internal constructor read it.
 */
using Newtonsoft.Json;
using System;

namespace Pelbefen.ExternalCommunication.OAuth.Responses
{
    public class MicrosoftAccessToken
    {
        public static MicrosoftAccessToken FromString(string str)
        {
            return new MicrosoftAccessToken(JsonConvert.DeserializeObject<MicrosoftAccessTokenResponse>(str));
        }

        internal MicrosoftAccessToken(MicrosoftAccessTokenResponse tokenReponse)
        {
            AccessToken = tokenReponse.access_token;
            RefreshToken = tokenReponse.refresh_token;
            IdToken = tokenReponse.id_token;
            // Expiry is the local clock time at parsing plus expires_in, so 3600 means one hour
            // from now. A missing field deserializes to 0, which makes the token expire at once.
            ExpirationDate = DateTime.Now.AddSeconds(tokenReponse.expires_in);
        }

        public MicrosoftAccessToken()
        {            
        }

        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string IdToken { get; set; }
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// True from the expiry instant onward, and RefreshAccessToken checks it.
        /// </summary>
        public bool Exprired { get { return DateTime.Now >= ExpirationDate; } }
    }

    internal class MicrosoftAccessTokenResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
        public string refresh_token { get; set; }
        public string id_token { get; set; }

        public MicrosoftAccessTokenResponse()
        {

        }
    }
}
