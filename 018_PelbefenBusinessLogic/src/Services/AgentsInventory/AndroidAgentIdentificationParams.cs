namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

/// <summary>
/// The values an Android device is identified by (IMEI, MAC address, serial number); parameters
/// are named as in the MobileAgentIdentification_Params setting.
/// </summary>
public class AndroidAgentIdentificationParams
{
    public string? IMEINo { get; set; }
    public string? MacAddress { get; set; }
    public string? SerialNo { get; set; }

    public bool AnyNotNullOrEmpty()
    {
        return GetParameters().Any(x => !string.IsNullOrEmpty(x.Value));
    }

    /// <summary>
    /// The first set parameter in the order IMEINo, MacAddress, SerialNo, or a default pair (null
    /// key) when none is set.
    /// </summary>
    public KeyValuePair<string, string?> GetFirstNotNullOrEmptyParameter()
    {
        return GetParameters().FirstOrDefault(x => !string.IsNullOrEmpty(x.Value));
    }

    /// <summary>
    /// Sets the parameter of the given name; an unknown or null name changes nothing.
    /// </summary>
    public void SetParam(string? name, string? value)
    {
        switch (name)
        {
            case nameof(IMEINo):
                IMEINo = value;
                break;
            case nameof(MacAddress):
                MacAddress = value;
                break;
            case nameof(SerialNo):
                SerialNo = value;
                break;
        }
    }

    private IEnumerable<KeyValuePair<string, string?>> GetParameters()
    {
        yield return new(nameof(IMEINo), IMEINo);
        yield return new(nameof(MacAddress), MacAddress);
        yield return new(nameof(SerialNo), SerialNo);
    }
}
