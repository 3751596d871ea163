/*
 * Relays a WebRTC signaling message for a room through the agent hub service, sending offers,
 * answers and ICE candidates to their own hub methods, then reports OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class SendWebRtcSignalCommandHandler : IRequestHandler<SendWebRtcSignalCommand, ICommandResult>
    {
        private readonly IAgentHubService agentHubService;

        public SendWebRtcSignalCommandHandler(IAgentHubService agentHubService)
        {
            this.agentHubService = agentHubService;
        }

        public async Task<ICommandResult> Handle(SendWebRtcSignalCommand request, CancellationToken cancellationToken)
        {
            // A SignalType matching none of the three cases sends nothing yet still returns OK.
            switch (request.SignalType)
            {
                case WebRtcSignalType.Offer:
                    await agentHubService.SendOffer(request.RoomId, request.Signal);
                    break;
                case WebRtcSignalType.Answer:
                    await agentHubService.SendAnswer(request.RoomId, request.Signal);
                    break;
                case WebRtcSignalType.IceCandidate:
                    await agentHubService.SendIce(request.RoomId, request.Signal);
                    break;
            }

            // Built only after the awaited send completes; an exception from the hub is not caught
            // and reaches the caller instead.
            return new CommandResult(ResultStatus.OK);
        }
    }
}
