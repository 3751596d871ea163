/*
 * Carries only the session id for a chatbot prompt.
 */
namespace Pelbefen.Web.Console.Models.AI.Chatbot
{
    public class ChatPromptVM
    {
        public string SessionId { get; set; }
    }
}
