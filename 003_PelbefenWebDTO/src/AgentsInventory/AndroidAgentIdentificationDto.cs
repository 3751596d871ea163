namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// What an Android agent sends to identify its device. AgentId is set once the server has
/// registered it.
/// </summary>
public class AndroidAgentIdentificationDto
{
    public Guid? AgentId { get; set; }
    public string AgentVersion { get; set; }
    public string DeviceName { get; set; }
    public string DeviceModel { get; set; }
    public string DeviceVendor { get; set; }
    public string DeviceSerialNo { get; set; }
    public string IMEINo { get; set; }
    public string MacAddress { get; set; }
    public string OperatingSystemVersion { get; set; }
    public string SecureAndroidId { get; set; }
    public Guid? UserIdentityId { get; set; }

    /// <summary>
    /// An <see cref="AgentActivationType"/> value.
    /// </summary>
    public int? ActivationType { get; set; }

    public bool IsStandardActivation => ActivationType == (int)AgentActivationType.Standard;
    public bool IsDeviceOwnerActivation => ActivationType == (int)AgentActivationType.DeviceOwner;
    public bool IsWorkProfileActivation => ActivationType == (int)AgentActivationType.WorkProfile;
}
