/*
 * MediatR request carrying Android agent identification data, answered with a nullable Guid.
 */
using MediatR;

namespace Pelbefen.Web.DTO.AgentsInventory.Commands;

public class AndroidAgentInventoryCommand : IRequest<Guid?>
{
    public AndroidAgentIdentificationDto AgentIdentificationData { get; set; }
}
