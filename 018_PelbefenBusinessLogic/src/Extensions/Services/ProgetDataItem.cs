/*
 * Holds one device entry read from JSON, with each property bound to its camelCase key through
 * Newtonsoft's JsonProperty attribute. Nested shapes go into ProgetDataPolicy, ProgetDataSimInfo,
 * ProgetDataBattery and Network. Fields whose shape is not pinned down are typed object, so
 * Newtonsoft fills them with a primitive or a JToken as the payload dictates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelbefen.ExternalCommunication.VMWare;

namespace Pelbefen.BusinessLogic.Extensions.Services;

/// <summary>
/// As a positional record, Newtonsoft builds it through its constructor, whose parameters are
/// matched to the JSON keys. The timestamps lastContact, activation and activatedAt stay raw
/// strings and are never parsed here, and storage sizes use long. Record equality compares the list
/// properties by reference, so two items parsed from identical JSON with non-null lists are still
/// unequal.
/// </summary>
public record ProgetDataItem(
	[property: JsonProperty("id")] int Id,
	[property: JsonProperty("uuid")] string Uuid,
	[property: JsonProperty("user")] object User,
	[property: JsonProperty("locked")] bool Locked,
	[property: JsonProperty("vendor")] string Vendor,
	[property: JsonProperty("model")] string Model,
	[property: JsonProperty("dep")] bool Dep,
	[property: JsonProperty("depProfiles")] IReadOnlyList<object> DepProfiles,
	[property: JsonProperty("profiles")] IReadOnlyList<object>
		Profiles,
	[property: JsonProperty("policy")] ProgetDataPolicy Policy,
	[property: JsonProperty("imei")] string Imei,
	[property: JsonProperty("serialNumber")] string SerialNumber,
	[property: JsonProperty("simInfo")] IReadOnlyList<ProgetDataSimInfo> SimInfo,
	[property: JsonProperty("operatingSystem")] string OperatingSystem,
	[property: JsonProperty("lastContact")] string
		LastContact,
	[property: JsonProperty("activation")] string
		Activation,
	[property: JsonProperty("active")] bool Active,
	[property: JsonProperty("securityStatus")] string SecurityStatus,
	[property: JsonProperty("isActivationLockSupported")]
	object IsActivationLockSupported,
	[property: JsonProperty("ownership")] string Ownership,
	[property: JsonProperty("language")] string Language,
	[property: JsonProperty("alias")] object
		Alias,
	[property: JsonProperty("mdmClientVersion")]
	string MdmClientVersion,
	[property: JsonProperty("wifiMacAddress")]
	object WifiMacAddress,
	[property: JsonProperty("securityPatch")] string SecurityPatch,
	[property: JsonProperty("buildNumber")]
	string BuildNumber,
	[property: JsonProperty("bootloaderVersion")]
	string BootloaderVersion,
	[property: JsonProperty("roamingAllowed")]
	bool RoamingAllowed,
	[property: JsonProperty("battery")] ProgetDataBattery Battery,
	[property: JsonProperty("availableStorage")]
	long AvailableStorage,
	[property: JsonProperty("totalStorage")]
	long TotalStorage,
	[property: JsonProperty("firmware")] object Firmware,
	[property: JsonProperty("network")]
	Network
		Network,
	[property: JsonProperty("progetId")]
	string
		ProgetId,
	[property: JsonProperty("activatedAt")]
	string ActivatedAt,
	[property: JsonProperty("androidEnterpriseStatus")]
	string AndroidEnterpriseStatus,
	[property: JsonProperty("updateStatus")] string UpdateStatus,
	[property: JsonProperty("lastLocationAddress")]
	object LastLocationAddress,
	[property: JsonProperty("googleServices")]
	bool GoogleServices,
	[property: JsonProperty("groups")] IReadOnlyList<object> Groups,
	[property: JsonProperty("eula")] object Eula,
	[property: JsonProperty("declarativeManagement")]
	bool DeclarativeManagement
);
