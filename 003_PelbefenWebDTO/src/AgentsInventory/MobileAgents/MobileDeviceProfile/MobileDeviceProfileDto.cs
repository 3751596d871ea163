/*
 * Profile read model with the same shape as MobileDevicePolicyDto, but with ProfileType in place
 * of PolicyType; Parameters and Description are nullable.
 */
using Pelbefen.Web.DTO.Common;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile
{
	public class MobileDeviceProfileDto : BaseDto
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
        public int ProfileType { get; set; }
        public string? Parameters { get; set; }
        public string? Description { get; set; }
    }
}
