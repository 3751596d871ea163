/*
 * Sends push notifications through Firebase Admin messaging, using one of the two apps prepared by
 * FirebaseInitializer. FirebaseInitializer.Initialize must run first, otherwise the selected app
 * is still null. Both methods put title and body in the data payload, so the receiving app decides
 * how to display them. The returned string is the message id reported by Firebase.
 */
using FirebaseAdmin.Messaging;
using Pelbefen.BusinessLogic.Tools.Firebase;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Tools
{
    public class FCMSender
    {
        /// <summary>
        /// Targets message.To as a single device token. agentApp set to true picks the agent
        /// project, and false picks the service desk project.
        /// </summary>
        public async Task<string> Send(FCMMessage message, FCMHeaderValues values, bool agentApp = true)
        {
            var result = await FirebaseMessaging.GetMessaging(agentApp ? FirebaseInitializer.ProjectAgentApp : FirebaseInitializer.ProjectServiceDeskApp).SendAsync(new Message()
            {
                Token = message.To,
                Data = new Dictionary<string, string>()
                {
                    {"title", message.Title },
                    {"body", message.Body }
                }
            });
            return result;
        }

        /// <summary>
        /// Sends the same payload, but message.To is used as a topic name, so every subscriber of
        /// that topic receives it.
        /// </summary>
        public async Task<string> SendOnTopic(FCMMessage message, bool agentApp = true)
        {
			var result = await FirebaseMessaging.GetMessaging(agentApp ? FirebaseInitializer.ProjectAgentApp : FirebaseInitializer.ProjectServiceDeskApp).SendAsync(new Message()
			{
				Topic = message.To,
				Data = new Dictionary<string, string>()
				{
					{"title", message.Title },
					{"body", message.Body }
				}
			});
            return result;
		}
	}
}
