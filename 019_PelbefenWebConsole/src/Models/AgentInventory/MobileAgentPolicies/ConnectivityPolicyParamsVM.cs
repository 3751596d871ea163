/*
 * Holds the connectivity switches of a mobile device policy as editable booleans and converts them
 * to and from a JSON string. The string constructor reads JSON into ConnectivityPolicyToSerialized
 * and copies each flag onto the view model. GetSerializedParams builds the same intermediate
 * object from the current flags and writes it back to JSON, so the two mirror each other field by
 * field. SetValueForAll sets every flag at once, and MobileDevicePolicyParamsVM calls it with true
 * to start a new policy with everything allowed. The file also declares
 * ManagementPolicyToSerialized, the JSON shape that ManagementPolicyParamsVM reads and writes.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    /// <summary>
    /// Each property is one on/off setting, and its Display name is the label the form shows for
    /// it. To add a setting, change the property, the string constructor, GetSerializedParams,
    /// SetValueForAll and ConnectivityPolicyToSerialized together, or the value will not survive a
    /// save and reload.
    /// </summary>
    public class ConnectivityPolicyParamsVM
    {
        [Display(Name = "Allow WiFi configuration")]
        public bool AllowedWiFiConfiguration { get; set; }

        [Display(Name = "Allow change WiFi state")]
        public bool AllowedChangeWiFiState { get; set; }

        [Display(Name = "Allow configuration of data transmission")]
        public bool AllowedDataTransmissionConfiguration { get; set; }

        [Display(Name = "Allow Bluetooth configuration")]
        public bool AllowedBluetoothConfiguration { get; set; }

        [Display(Name = "Allow use of Bluetooth")]
        public bool AllowedBluetoothUse { get; set; }

        [Display(Name = "Allow sharing via Bluetooth")]
        public bool AllowedBluetoothSharing { get; set; }

        [Display(Name = "Allow location configuration")]
        public bool AllowedLocationConfiguration { get; set; }

        [Display(Name = "Allow location sharing")]
        public bool AllowedLocationSharing { get; set; }

        [Display(Name = "Allow VPN configuration")]
        public bool AllowedVPNConfiguration { get; set; }

        [Display(Name = "Allow airplane mode to turn on")]
        public bool AllowedAirplaneMode { get; set; }

        [Display(Name = "Allow USB transfer")]
        public bool AllowedUSBTransfer { get; set; }

        [Display(Name = "Allow Tethering configuration")]
        public bool AllowedTetheringConfiguration { get; set; }

        [Display(Name = "Allow configuration of mobile networks")]
        public bool AllowedMobileNetworksConfiguration { get; set; }

        [Display(Name = "Allow NFC transmission")]
        public bool AllowedNFCTransmission { get; set; }

        [Display(Name = "Allow data roaming")]
        public bool AllowedDataRoaming { get; set; }

        [Display(Name = "Allow private DNS configuration")]
        public bool AllowedDNSConfiguration { get; set; }

        [Display(Name = "Allow outgoing calls")]
        public bool AllowedOutgoingCalls { get; set; }

        [Display(Name = "Allow SMS")]
        public bool AllowedSMS { get; set; }

        /// <summary>
        /// Leaves every flag false; model binding needs this parameterless constructor to rebuild
        /// the object from a posted form.
        /// </summary>
        public ConnectivityPolicyParamsVM()
        {
        }

        /// <summary>
        /// Expects parameters to be the JSON that GetSerializedParams writes; each value read into
        /// the intermediate object is then copied one by one onto this object.
        /// </summary>
        public ConnectivityPolicyParamsVM(string parameters)
        {
            // Newtonsoft falls back to case-insensitive name matching when reading, so a stored
            // key spelled allowedsms still fills AllowedSMS.
            var serialized = Newtonsoft.Json.JsonConvert.DeserializeObject<ConnectivityPolicyToSerialized>(parameters);
            AllowedWiFiConfiguration = serialized.AllowedWiFiConfiguration;
            AllowedChangeWiFiState = serialized.AllowedChangeWiFiState;
            AllowedDataTransmissionConfiguration = serialized.AllowedDataTransmissionConfiguration;
            AllowedBluetoothConfiguration = serialized.AllowedBluetoothConfiguration;
            AllowedBluetoothUse = serialized.AllowedBluetoothUse;
            AllowedBluetoothSharing = serialized.AllowedBluetoothSharing;
            AllowedLocationConfiguration = serialized.AllowedLocationConfiguration;
            AllowedLocationSharing = serialized.AllowedLocationSharing;
            AllowedVPNConfiguration = serialized.AllowedVPNConfiguration;
            AllowedAirplaneMode = serialized.AllowedAirplaneMode;
            AllowedUSBTransfer = serialized.AllowedUSBTransfer;
            AllowedTetheringConfiguration = serialized.AllowedTetheringConfiguration;
            AllowedMobileNetworksConfiguration = serialized.AllowedMobileNetworksConfiguration;
            AllowedNFCTransmission = serialized.AllowedNFCTransmission;
            AllowedDataRoaming = serialized.AllowedDataRoaming;
            AllowedDNSConfiguration = serialized.AllowedDNSConfiguration;
            AllowedOutgoingCalls = serialized.AllowedOutgoingCalls;
            AllowedSMS = serialized.AllowedSMS;
        }

        /// <summary>
        /// Builds a fresh ConnectivityPolicyToSerialized from the current flags and returns its
        /// JSON, whose keys are that type's property names. The result can be passed straight back
        /// to the string constructor, and MobileDevicePolicyParamsVM stores it as the Parameters
        /// string of one section entry.
        /// </summary>
        public string GetSerializedParams()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new ConnectivityPolicyToSerialized()
            {
                AllowedWiFiConfiguration = AllowedWiFiConfiguration,
                AllowedChangeWiFiState = AllowedChangeWiFiState,
                AllowedDataTransmissionConfiguration = AllowedDataTransmissionConfiguration,
                AllowedBluetoothConfiguration = AllowedBluetoothConfiguration,
                AllowedBluetoothUse = AllowedBluetoothUse,
                AllowedBluetoothSharing = AllowedBluetoothSharing,
                AllowedLocationConfiguration = AllowedLocationConfiguration,
                AllowedLocationSharing = AllowedLocationSharing,
                AllowedVPNConfiguration = AllowedVPNConfiguration,
                AllowedAirplaneMode = AllowedAirplaneMode,
                AllowedUSBTransfer = AllowedUSBTransfer,
                AllowedTetheringConfiguration = AllowedTetheringConfiguration,
                AllowedMobileNetworksConfiguration = AllowedMobileNetworksConfiguration,
                AllowedNFCTransmission = AllowedNFCTransmission,
                AllowedDataRoaming = AllowedDataRoaming,
                AllowedDNSConfiguration = AllowedDNSConfiguration,
                AllowedOutgoingCalls = AllowedOutgoingCalls,
                AllowedSMS = AllowedSMS
            });
        }

        /// <summary>
        /// Assigns one value to all eighteen flags, so a caller can allow or block the whole
        /// section in one call.
        /// </summary>
        public void SetValueForAll(bool value)
        {
            AllowedWiFiConfiguration = value;
            AllowedChangeWiFiState = value;
            AllowedDataTransmissionConfiguration = value;
            AllowedBluetoothConfiguration = value;
            AllowedBluetoothUse = value;
            AllowedBluetoothSharing = value;
            AllowedLocationConfiguration = value;
            AllowedLocationSharing = value;
            AllowedVPNConfiguration = value;
            AllowedAirplaneMode = value;
            AllowedUSBTransfer = value;
            AllowedTetheringConfiguration = value;
            AllowedMobileNetworksConfiguration = value;
            AllowedNFCTransmission = value;
            AllowedDataRoaming = value;
            AllowedDNSConfiguration = value;
            AllowedOutgoingCalls = value;
            AllowedSMS = value;
        }
    }

    /// <summary>
    /// JSON shape for ManagementPolicyParamsVM: it uses the same names as that class's properties,
    /// but stores the update window as whole minutes instead of a TimeSpan.
    /// </summary>
    public class ManagementPolicyToSerialized
    {
        public bool AllowedUsersAdding { get; set; }

        public bool AllowedUsersDeletion { get; set; }

        public bool AllowedUserIconChanging { get; set; }

        public bool AllowedAccountsModification { get; set; }

        public bool AllowedScreenBrightnessAdjust { get; set; }

        public bool AllowedScreenOnAlwaysOnFeature { get; set; }

        public bool AllowedBlankingTimeConfiguration { get; set; }

        public bool AllowedScreenshotsTaking { get; set; }

        public bool AllowedVolumeControl { get; set; }

        public bool ForcedMicrophoneMute { get; set; }

        public bool ForcedDeviceMute { get; set; }

        public bool AllowedLanguageChanged { get; set; }

        public bool AllowedDeviceTimeConfiguration { get; set; }

        public bool AllowedSafeBoot { get; set; }

        public bool AllowedDebuggingUse { get; set; }

        public bool AllowedFactoryReset { get; set; }

        public bool AllowedPrinting { get; set; }

        public bool AllowedWallpaperChanging { get; set; }

        public bool AllowedExternalStoragesUse { get; set; }

        public bool AllowedCameraUse { get; set; }

        public bool AllowedUnifiedPasswords { get; set; }

        /// <summary>
        /// Null is written as null in the JSON, so an unset timeout stays unset after a round trip.
        /// </summary>
        public int? ScreenTimeout { get; set; }

        public int? SystemUpdatePolicy { get; set; }

        /// <summary>
        /// Whole minutes; ManagementPolicyParamsVM turns 90 into a TimeSpan of 01:30 and turns it
        /// back into 90 when saving.
        /// </summary>
        public int SystemUpdateWindowStart { get; set; }

        public int SystemUpdateWindowEnd { get; set; }
    }
}
