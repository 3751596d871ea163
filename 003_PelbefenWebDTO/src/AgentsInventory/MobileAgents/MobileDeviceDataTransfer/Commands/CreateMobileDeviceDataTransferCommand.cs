/*
 * A MediatR request, answered with a bool, that submits one agent's list of per-package transfer
 * records under a single long transfer date.
 */
using MediatR;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer.Commands;

public class CreateMobileDeviceDataTransferCommand : IRequest<bool>
{
    public Guid AgentId { get; set; }
    public long TransferDate { get; set; }
    public List<CreateMobileDeviceDataTransferDto> Data { get; set; }
}
