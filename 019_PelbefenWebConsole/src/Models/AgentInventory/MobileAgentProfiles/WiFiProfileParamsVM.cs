/*
 * Edits a Wi-Fi mobile device profile. The network settings are not separate DTO fields: the DTO
 * constructor deserializes dto.Parameters into WiFiProfileToSerialized and copies the four values
 * across, and GetSerializedParams rebuilds that JSON from the same four. SSID, password, key type
 * and the hidden flag therefore round-trip together, while Id, Name and Description travel on the
 * DTO itself.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;

public class WiFiProfileToSerialized {
    public string SSID { get; set; }
    public string Password { get; set; }
    public MobileDeviceWiFiProfileKeyType KeyType { get; set; }
    public bool IsHiddenSSID { get; set; }
}
public class WiFiProfileParamsVM : BaseProfileParamsVM {
    [Display(Name = "SSID")]
    [Required(ErrorMessage = "SSID is required!")]
    public string SSID { get; set; }

    [Display(Name = "Password")]
    [Required(ErrorMessage = "Password is required!")]

    public string Password { get; set; }

    [Display(Name = "Key type")]
    public MobileDeviceWiFiProfileKeyType KeyType { get; set; }

    [Display(Name = "Hidden network")]
    public bool IsHiddenSSID { get; set; }

    public WiFiProfileParamsVM() : base() {
    }
    public WiFiProfileParamsVM(MobileDeviceProfileDto dto) : base() {
        this.Id = dto.Id;
        this.Name = dto.Name;
        var deserialized = JsonConvert.DeserializeObject<WiFiProfileToSerialized>(dto.Parameters);
        this.SSID = deserialized.SSID;
        this.Password = deserialized.Password;
        this.KeyType = deserialized.KeyType;
        this.IsHiddenSSID = deserialized.IsHiddenSSID;
        this.Description = dto.Description;
    }
    /// <summary>
    /// Reports this profile as the Wi_Fi type, exposed as its int value, the same form
    /// MobileDeviceProfileVM keeps.
    /// </summary>
    public override int ProfileType => (int) MobileDeviceProfileType.Wi_Fi;

    public string GetSerializedParams() {
        var parameters = new WiFiProfileToSerialized {
            SSID = this.SSID,
            Password = this.Password,
            KeyType = this.KeyType,
            IsHiddenSSID = this.IsHiddenSSID
        };

        return JsonConvert.SerializeObject(parameters);
    }
}
