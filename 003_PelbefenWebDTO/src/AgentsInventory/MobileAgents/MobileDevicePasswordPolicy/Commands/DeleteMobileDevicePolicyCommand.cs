/*
 * A delete command that adds no members to what DeleteCommand provides.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;

public class DeleteMobileDevicePolicyCommand : DeleteCommand
{
}
