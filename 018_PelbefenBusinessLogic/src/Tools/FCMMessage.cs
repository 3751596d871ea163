/*
 * Carries one push notification: a recipient, which FCMSender treats as a device token or a topic
 * name depending on the method called, plus a body and a title.
 */
namespace Pelbefen.BusinessLogic.Tools
{
    public class FCMMessage
    {
        public string To { get; set; }
        public string Body { get; set; }
        public string Title { get; set; }

        public FCMMessage()
        {

        }
        public FCMMessage(string to, string body, string title)
        {
            this.To = to;
            Body = body;
            Title = title;
        }

    }
}
