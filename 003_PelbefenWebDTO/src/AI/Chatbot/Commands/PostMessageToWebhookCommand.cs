/*
 * Body serialized with Newtonsoft, where JsonProperty fixes the JSON keys to "message" and
 * "sessionId" whatever the C# names are.
 */
using Newtonsoft.Json;

namespace Pelbefen.Web.DTO.AI.Chatbot.Commands
{
    public class PostMessageToWebhookCommand
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }
    }
}
