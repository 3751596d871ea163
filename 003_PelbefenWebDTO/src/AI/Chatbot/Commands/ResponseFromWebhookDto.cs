/*
 * Newtonsoft deserialization target in which the JSON key "output" fills Output.
 */
using Newtonsoft.Json;

namespace Pelbefen.Web.DTO.AI.Chatbot.Commands
{
    public class ResponseFromWebhookDto
    {
        [JsonProperty("output")]
        public string Output { get; set; }
    }
}
