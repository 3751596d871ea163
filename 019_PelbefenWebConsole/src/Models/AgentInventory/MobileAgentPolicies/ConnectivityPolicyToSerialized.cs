/*
 * Serialization shape for a mobile agent connectivity policy: eighteen boolean permissions
 * covering Wi-Fi, data transmission, Bluetooth, location, networking, calls and SMS. Newtonsoft
 * uses the property names as JSON keys, so a rename changes the stored format, and a key absent
 * from stored JSON leaves its flag false.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies;

public class ConnectivityPolicyToSerialized {
    //WiFi
    public bool AllowedWiFiConfiguration { get; set; }
    public bool AllowedChangeWiFiState { get; set; }

    //Data Control / Storage

    public bool AllowedDataTransmissionConfiguration { get; set; }


    //Bluetooth

    public bool AllowedBluetoothConfiguration { get; set; }
    public bool AllowedBluetoothUse { get; set; }
    public bool AllowedBluetoothSharing { get; set; }

    //Location Services
    public bool AllowedLocationConfiguration { get; set; }
    public bool AllowedLocationSharing { get; set; }

    //Connectivity & Networks

    public bool AllowedVPNConfiguration { get; set; }
    public bool AllowedAirplaneMode { get; set; }
    public bool AllowedUSBTransfer { get; set; }
    public bool AllowedTetheringConfiguration { get; set; }
    public bool AllowedMobileNetworksConfiguration { get; set; }
    public bool AllowedNFCTransmission { get; set; }
    public bool AllowedDataRoaming { get; set; }
    public bool AllowedDNSConfiguration { get; set; }

    /// <summary>
    /// Calls and SMS sit outside the commented groups but serialize like every other flag.
    /// </summary>
    public bool AllowedOutgoingCalls { get; set; }
    public bool AllowedSMS { get; set; }
}
