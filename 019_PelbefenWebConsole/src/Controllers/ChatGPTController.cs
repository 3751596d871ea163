/*
 * Supplies the ChatGPT assistant dialog. Two GET actions render partial views with the chosen
 * command type, message and optional prompt definition. SendMessage builds the text to send from
 * those values and returns the assistant's reply as JSON. Prompt definitions are read through the
 * AI prompt client, both for the selection list and for the template used when sending.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AI.AIPromptDefinition;
using Pelbefen.Web.Console.Models.AI.ChatGPT;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries;
using Pelbefen.Web.DTO.AI.ChatGPT.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class ChatGPTController : BaseHorizonController
    {
        private readonly IStringLocalizer<ChatGPTController> localizer;

        public ChatGPTController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<ChatGPTController> localizer)
            : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
        }

        [HttpGet]
        public async Task<IActionResult> GetCommunicationViewPartial(string? message, int? commandType, Guid? promptId)
        {
            var promptText = string.Empty;
            // Without a prompt id, the partial gets an empty prompt text rather than null.
            if (promptId != null)
            {
                var prompt = await apiContext.AIPromptDefinitionClient.GetAsync(promptId.Value);
                promptText = prompt.Text;
            }

            var model = new ChatGPTCommunicationVM();
            model.Message = message;
            model.CommandType = commandType;
            model.SelectedPromptText = promptText;
            model.SelectedPromptId = promptId;

            return PartialView("~/Views/Partial/AI/ChatGPT/ChatGPTCommunicationView.cshtml", model);
        }

        [HttpGet]
        public async Task<IActionResult> GetCommunicationViewSelectCommandPartial(string? message, int? commandType)
        {
            var model = new ChatGPTCommunicationVM();
            model.Message = message;
            model.CommandType = commandType;
            var PromptsDto = await apiContext.AIPromptDefinitionClient.GetAllAsync();
            // Prompts are mapped to view models and sorted by shortcut text so the selection list
            // has a stable order.
            model.Prompts = mapper.Map<List<AIPromptDefinitionVM>>(PromptsDto).OrderBy(x => x.ShortcutText).ToList();
            return PartialView("~/Views/Partial/AI/ChatGPT/ChatGPTCommunicationViewSelectCommand.cshtml", model);
        }


        public async Task<IActionResult> SendMessage([FromBody] ChatGPTCommunicationVM model)
        {

            string messageToSend = string.Empty;

            if (model.CommandType == 0)
            {
                // The localized template's {0} is substituted with string Replace rather than
                // string.Format, so braces typed in the message cannot break formatting.
                messageToSend = localizer["Propose a solution to the described problem: '{0}'."].Value.Replace("{0}", model.Message);
            }

            if (model.CommandType == 1)
            {
                // For command type 1, the selected prompt text fills {0} first and the message
                // then fills {1}.
                messageToSend = localizer["Propose a {0} script code to described message: '{1}'. Reply only with code content"].Value.Replace("{0}", model.SelectedPromptText).Replace("{1}", model.Message);
            }
            else if (model.SelectedPromptId != null)
            {
                var promptDto = await apiContext.AIPromptDefinitionClient.GetAsync(model.SelectedPromptId.Value);
                messageToSend = (promptDto?.Text ?? "").Replace("%CommentContent%", model.Message);
            }

           var response = await apiContext.ChatGPTClient.SendMessageAndGetResponse(messageToSend);

            return Json(new { responseMessage = response.Response });
        }
    }
}
