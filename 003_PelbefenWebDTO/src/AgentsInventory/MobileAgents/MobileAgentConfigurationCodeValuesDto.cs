/*
 * Holds six strings: an APK URL and five configuration codes, one each in the properties Standard,
 * WorkProfile, DeviceOwner, DeviceOwnerSimplified and KME.
 */
using Pelbefen.Web.DTO.Common;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents;

public class MobileAgentConfigurationCodeValuesDto : BaseDto
{
    public string ApkUrl { get; set; }
    public string Standard { get; set; }
    public string WorkProfile { get; set; }
    public string DeviceOwner { get; set; }
    public string DeviceOwnerSimplified { get; set; }
    public string KME { get; set; }
}
