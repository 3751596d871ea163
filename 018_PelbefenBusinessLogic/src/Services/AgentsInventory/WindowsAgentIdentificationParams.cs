/*
 * Holds the hardware and network values that identify a Windows agent, along with the key names
 * used to pass them around. IdentificationParam is a key and value pair.
 * WindowsAgentIdentificationParams keeps four of those values, reports whether any is set, returns
 * the first set one in a fixed order, and sets a property by key name.
 */
namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

/// <summary>
/// Describes identification params inside the windows agent logic tree
/// </summary>
public class IdentificationParam
{
    /// <summary>
    /// Of these keys, only the first four have a matching property in
    /// WindowsAgentIdentificationParams. The MAC, IMEI and serial number keys are not read by
    /// SetParam.
    /// </summary>
    public const string SERVICE_TAG = "ServiceTag";
    public const string NETWORK_NAME = "NetworkName";
    public const string HDD_SERIAL_NUMBER = "HddSerialNumber";
    public const string MOTHER_BOARD_SERIAL_NUMBER = "MotherBoardSerialNumber";
    public const string MAC_ADDRESS = "MacAddress";
    public const string IMEI_NO = "IMEINo";
    public const string SERIAL_NO = "SerialNo";
    public string Key { get; set; }
    public string Value { get; set; }
    public IdentificationParam(string k, string v)
    {
        Key = k;
        Value = v;
    }
}

/// <summary>
/// Describes identifocation results of a windows agent
/// </summary>
public class WindowsAgentIdentificationParams
{
    
    public string ServiceTag { get; set; }
    public string NetworkName { get; set; }
    public string HddSerialNumber { get; set; }
    public string MotherBoardSerialNumber { get; set; }

    public bool AnyNotNullOrEmpty()
    {
        return !string.IsNullOrEmpty(ServiceTag)
                || !string.IsNullOrEmpty(HddSerialNumber)
                || !string.IsNullOrEmpty(NetworkName)
                || !string.IsNullOrEmpty(MotherBoardSerialNumber);
    }
    /// <summary>
    /// Checks the values in this order: ServiceTag, HddSerialNumber, NetworkName,
    /// MotherBoardSerialNumber. This differs from the order of the properties. For example, with
    /// only NetworkName and MotherBoardSerialNumber set, it returns NetworkName.
    /// </summary>
    public IdentificationParam GetFirstNotNullOrEmptyParameter()
    {
        if (!string.IsNullOrEmpty(ServiceTag))
        {
            return new IdentificationParam(IdentificationParam.SERVICE_TAG, ServiceTag);
        }
        if (!string.IsNullOrEmpty(HddSerialNumber))
        {
            return new IdentificationParam(IdentificationParam.HDD_SERIAL_NUMBER, HddSerialNumber);
        }
        if (!string.IsNullOrEmpty(NetworkName))
        {
            return new IdentificationParam(IdentificationParam.NETWORK_NAME, NetworkName);
        }
        if (!string.IsNullOrEmpty(MotherBoardSerialNumber))
        {
            return new IdentificationParam(IdentificationParam.MOTHER_BOARD_SERIAL_NUMBER, MotherBoardSerialNumber);
        }

        // When all four values are null or empty, both Key and Value are empty strings instead of
        // null.
        return new IdentificationParam("", "");
    }
    /// <summary>
    /// Keys are compared with case-sensitive ordinal equality. A key that matches none of the four,
    /// such as MAC_ADDRESS, leaves every property unchanged.
    /// </summary>
    public void SetParam(string k, string v)
    {
        if (k == IdentificationParam.SERVICE_TAG)
            ServiceTag = v;
        else if (k == IdentificationParam.HDD_SERIAL_NUMBER)
            HddSerialNumber = v;
        else if (k == IdentificationParam.NETWORK_NAME)
            NetworkName = v;
        else if (k == IdentificationParam.MOTHER_BOARD_SERIAL_NUMBER)
            MotherBoardSerialNumber = v;
    }
    public WindowsAgentIdentificationParams() { }
}
