/*
 * The three WebRTC signaling message kinds: offer, answer and ICE candidate.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.Commands;

public enum WebRtcSignalType
{
    Offer,
    Answer,
    IceCandidate
}
