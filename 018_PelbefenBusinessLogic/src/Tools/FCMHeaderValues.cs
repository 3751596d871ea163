/*
 * Holds a sender id and server key pair. The parameterless constructor allows the properties to be
 * set after creation.
 */
namespace Pelbefen.BusinessLogic.Tools
{
    public class FCMHeaderValues
    {
        public string SenderId { get; set; }
        public string ServerKey { get; set; }

        public FCMHeaderValues()
        {

        }
        public FCMHeaderValues(string senderId, string serverKey)
        {
            SenderId = senderId;
            ServerKey = serverKey;
        }

    }
}
