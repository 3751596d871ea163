/*
 * Hosts the chatbot panel. ChatPromptView renders the prompt partial bound to a session id.
 * PostMessage forwards a posted message with that session id to the chatbot API and wraps the
 * reply in a JSON object with a success flag.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AI.Chatbot;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AI.Chatbot.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class ChatbotController : BaseHorizonController
    {

        public ChatbotController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
        }

        [HttpGet]
        public async Task<IActionResult> ChatPromptView(string? sessionId)
        {
            // sessionId may be null here; the view receives it as given.
            var model = new ChatPromptVM()
            {
                SessionId = sessionId
            };
            return PartialView("~/Views/Partial/AI/Chatbot/ChatPromptView.cshtml", model);
        }

        [HttpPost]
        public async Task<IActionResult> PostMessage([FromForm] ChatMessageVM message, string? sessionId = null)
        {
            // A missing session id is rejected with 400 before any call to the API.
            if (sessionId == null)
            {
                return BadRequest("sessionId is required");
            }
            var query = new PostMessageCommand
            {
                Text = message.Text,
                SessionId = sessionId
            };
            var response = await apiContext.Chatbot.PostMessage(query);
            var messageResult = response.Content.Response;


            if (response.IsSuccess)
            {
                var vm = new ChatMessageVM()
                {
                    Text = messageResult
                };
                return Json(new { success = true, data = vm });
            }
            else
            {
                // On failure, the reply text is followed by the response metadata's formatted
                // messages. Success is set to false so the client can tell the two cases apart.
                var vm = new ChatMessageVM()
                {
                    Text = messageResult + " " + response.Metadata.GetMessagesFormatted()
                };
                return Json(new { success = false, data = vm });
            }
        }
    }
}
