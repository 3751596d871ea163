/*
 * Carries a ChatGPT message with its prompt list, the chosen prompt's id and text, a command type
 * and a paste-button flag.
 */
using Pelbefen.Web.Console.Models.AI.AIPromptDefinition;

namespace Pelbefen.Web.Console.Models.AI.ChatGPT
{
	public class ChatGPTCommunicationVM
	{
		public string Message { get; set; }

		public int? CommandType { get; set; }

		public Guid? SelectedPromptId { get; set; }

		public string? SelectedPromptText { get; set; }

		public List<AIPromptDefinitionVM> Prompts { get; set; }

		public bool HidePasteBtn { get; set; }
	}
}
