/*
 * Carries the text of one chatbot message as its only property.
 */
namespace Pelbefen.Web.Console.Models.AI.Chatbot
{
    public class ChatMessageVM
    {           
        public string Text { get; set; }
    }
}
