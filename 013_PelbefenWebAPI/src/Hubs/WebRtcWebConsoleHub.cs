/*
 * Relays WebRTC signaling (offers, answers, ICE candidates and ready notices) by rebroadcasting
 * each call to every connected client, with the room name attached. No groups are used, so each
 * receiver must filter by room itself.
 */
using Microsoft.AspNetCore.SignalR;

namespace Pelbefen.Web.API.Hubs
{

    public class WebRtcWebConsoleHub : Hub
    {
        public async Task SendOffer(string room, string offer)
        {
            await this.Clients.All.SendAsync("OfferPassthrough", room, offer);
        }

        public async Task SendAnswer(string room, string answer)
        {
            await this.Clients.All.SendAsync("AnswerPassthrough", room, answer);
        }

        public async Task SendIce(string room, string candidate)
        {
            await this.Clients.All.SendAsync("IcePassthrough", room, candidate);
        }

        public async Task SendReady(string room)
        {
            await this.Clients.All.SendAsync("ReadyPassthrough", room);
        }
    }
}
