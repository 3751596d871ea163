/*
 * Holds one Wi-Fi connection record whose ssid, ipAddress and macAddress JSON keys map, through
 * JsonProperty attributes, onto positional members for Newtonsoft deserialization.
 */
namespace Pelbefen.BusinessLogic.Extensions.Services
{
    public record ProgetDataWifi(string Ssid, string IpAddress, string MacAddress)
    {
        [Newtonsoft.Json.JsonProperty("ssid")]
        public string Ssid { get; init; } = Ssid;

        [Newtonsoft.Json.JsonProperty("ipAddress")]
        public string IpAddress { get; init; } = IpAddress;

        [Newtonsoft.Json.JsonProperty("macAddress")]
        public string MacAddress { get; init; } = MacAddress;
    }
}
