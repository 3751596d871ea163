/*
 * Builds the option lists for a modal form that edits a data-source synchronization configuration.
 * The numeric Config.SourceType picks which fixed source attribute list and source object type
 * list UpdateSourceAttributes and UpdateSourceObjectTypes load. Relation types, CI types and
 * destination attributes are filled from DTOs by their own Update methods, and the rewriting and
 * separator lists come from fixed items. Labels go through the optional localizer and fall back to
 * built-in English text when no localizer was given. Config, and CustomAttributes for source types
 * 6 and 9, must be set before the Update methods run, because each one reads them at call time.
 */
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.Virtualization;

using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig {

	/// <summary>
	/// View model for the editable synchronization config modal; the base constructor receives the
	/// partial view path, and ApplyModelErrors satisfies IErrorModelApplicable by adjusting model
	/// state after binding.
	/// </summary>
	public class DataSourceSynchronizationConfigFormVM : ModalContentVM, IErrorModelApplicable {

		public bool IsEdit { get; set; }
		/// <summary>
		/// Null when the parameterless constructor is used; every label lookup is guarded
		/// (null-conditional or explicit check), so all lists still build and show their fallback
		/// text.
		/// </summary>
		private IStringLocalizer? localizer { get; set; }

		/// <summary>
		/// Source attributes for SourceType 0. Each Value is a fixed GUID string and each Text is a
		/// localized label, so the label can vary by culture while the posted value stays the same.
		/// A new list is built on every call, so the localizer current at call time is used.
		/// </summary>
		private List<SelectListItem> GetAgentAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Id"]?.Value ?? "Id", "28c121af-8699-45a8-a3b5-4ac72313b170"),
				new SelectListItem(localizer?["Name"]?.Value ?? "Name", "a61e3623-01b6-476e-ae70-a0cf6e2f891a"),
				new SelectListItem(localizer?["Network name"]?.Value ?? "Network name", "aeb6bf6f-4b46-46b5-954b-79128cc1ab6f"),
				new SelectListItem(localizer?["Model"]?.Value ?? "Model", "50065505-b891-46e0-858a-850179b46cdc"),
				new SelectListItem(localizer?["Vendor"]?.Value ?? "Vendor", "223c46dd-eed8-4579-ae57-c5995b196b11"),
				new SelectListItem(localizer?["S/N"]?.Value ?? "S/N", "64906c47-f313-4dc7-b8ed-b0a220cd1420"),
				new SelectListItem(localizer?["Service Tag"]?.Value ?? "Service Tag", "67f3e3b1-e7f2-489f-a217-00e35859ff94"),
				new SelectListItem(localizer?["Motherboard S/N"]?.Value ?? "Motherboard S/N", "8bc73a8a-e966-4497-b095-21f5dc210452"),
				new SelectListItem(localizer?["HDD S/N"]?.Value ?? "HDD S/N", "06c502fb-5286-4d1d-b467-16841c14d080"),
				new SelectListItem(localizer?["IMEI No"]?.Value  ?? "IMEI No", "78a2b1f3-b32c-43c9-9d65-09d23f3cef35"),
				new SelectListItem(localizer?["Operating system"]?.Value  ?? "Operating system", "3fb4d81d-218f-4389-83b0-99a58ca588d2"),
				new SelectListItem(localizer?["Operating system - version"]?.Value  ?? "Operating system - version", "1ba3072a-aec5-4fa9-a552-1db1269dcf3d"),
				new SelectListItem(localizer?["Cpu model"]?.Value  ?? "Cpu model", "e32f73a1-cc8e-48d6-9383-4be8540231ea"),
				new SelectListItem(localizer?["Last IP address"]?.Value  ?? "Last IP address", "03e0faf9-2a48-4de8-9b66-6be42a4c6b63"),
				new SelectListItem(localizer?["MAC Address"]?.Value  ?? "MAC Address", "a585f995-8d86-4e6d-9ea4-9f6f32d2f90a"),
				new SelectListItem(localizer?["Last seen"]?.Value  ?? "Last seen", "fc0f8c99-516e-4eaa-8c2c-ff3d7b716f0f"),
				new SelectListItem(localizer?["Installation Id"]?.Value  ?? "Installation Id", "3b55c92c-c1d2-4749-b17e-1760352a3c9f"),
				new SelectListItem(localizer?["Created date"]?.Value  ?? "Created date", "276f1ca4-02f0-4e94-b564-f031123f27d2"),
				new SelectListItem(localizer?["Active"]?.Value  ?? "Active", "6982e7ec-1646-4644-a708-0cbab604c188"),
				new SelectListItem(localizer?["Used by"]?.Value  ?? "Used by", "90ae415a-8492-4c04-bfaa-857cfc059cd1"),
				new SelectListItem(localizer?["Domain controller"]?.Value  ?? "Domain controller", "4bd5682c-ad04-4bd5-a36e-38654ff39411"),
                new SelectListItem(localizer?["TeamViewer Id"]?.Value ?? "TeamViewer Id", "7b44de21-8191-444e-abae-9184c1ecb61a"),
                new SelectListItem(localizer?["Warranty expired"]?.Value ?? "Warranty expired", "8b916d95-c74a-41b0-b24f-313983d088e9"),
                new SelectListItem(localizer?["Last logged person"]?.Value ?? "Last logged person", "99a8a58d-9ff7-406f-b18c-5d91323172d9"),

			};
		}

		/// <summary>
		/// Source attributes for SourceType 1. Without a localizer the fallback text is shown, and
		/// for some items it differs from the lookup key: the key "DNS Name" falls back to
		/// "DNSName", and "Operating system" falls back to "OperatingSystem".
		/// </summary>
		private List<SelectListItem> GetDirectoryServiceAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Name"]?.Value ?? "Name", "95cae311-995f-466b-8ae9-d9114f48c20e"),
				new SelectListItem(localizer?["DNS Name"]?.Value ?? "DNSName", "3e631db6-89ef-451f-8111-8a3dbed21b62"),
				new SelectListItem(localizer?["Description"]?.Value ?? "Description", "76e6c259-9877-489b-a52e-cea187419183"),
				new SelectListItem(localizer?["Organizational structure"]?.Value ?? "Organizational structure", "4acaf449-b181-49c7-84f0-50fca61c80b4"),
				new SelectListItem(localizer?["Last logon"]?.Value ?? "Last logon", "9d0cf66e-e6a0-4c1f-86f1-714a7095dd63"),
				new SelectListItem(localizer?["Operating system"]?.Value ?? "OperatingSystem", "168be46e-ff14-47ec-a015-1f53c5da6c00"),
				new SelectListItem(localizer?["Operating system - version"]?.Value ?? "OperatingSystemVersion", "3a4fbc9a-ced7-44b1-af15-79b89361ee31"),
				new SelectListItem(localizer?["Managed by"]?.Value ?? "Managed by", "7383c208-01be-41e9-a617-442fbd377f0c"),
                new SelectListItem(localizer?["Domain controller"]?.Value ?? "Domain controller", "97e35488-4065-44ad-8eed-fd03fa7fc425")
            };
		}

		/// <summary>
		/// Source attributes for SourceType 2; four GUID-valued entries.
		/// </summary>
		private List<SelectListItem> GetNetworkAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["DNS name"]?.Value ?? "DNS name", "c65c8970-7723-4d16-bebe-6168684ad477"),
				new SelectListItem(localizer?["SNMP name"]?.Value ?? "SNMP name", "f35d4773-fe52-4abe-9f07-489ca70d1a63"),
				new SelectListItem(localizer?["IPv4 address"]?.Value ?? "IPv4 address", "3882f55e-9fad-464a-8f07-482112664c67"),
				new SelectListItem(localizer?["MAC address"]?.Value ?? "MAC address", "9ca17066-a0a2-40c3-8338-fb7f835e62bc"),
			};
		}

		/// <summary>
		/// Source attributes for SourceType 4; the lookup keys are camelCase field names, and with
		/// no localizer the label equals the key.
		/// </summary>
		private List<SelectListItem> GetSamsungKnoxAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["buildNumber"]?.Value ?? "buildNumber", "0305ffa8-9b97-48c5-b8bf-7947ec173c1d"),
				new SelectListItem(localizer?["depId"]?.Value ?? "depId", "ff3d4886-3f13-4fd1-ad2b-e6825d9589cf"),
				new SelectListItem(localizer?["deviceId"]?.Value ?? "deviceId", "5ec51e94-826a-49a6-b6e9-f3fea1f860a6"),
				new SelectListItem(localizer?["deviceKind"]?.Value ?? "deviceKind", "4da3dc91-847d-4856-aa3b-cb7e2fde1b84"),
				new SelectListItem(localizer?["deviceModel"]?.Value ?? "deviceModel", "c775bfbb-4b02-45be-8420-2109c891bd67"),
				new SelectListItem(localizer?["deviceModelKind"]?.Value ?? "deviceModelKind", "0bbefa95-6581-4e21-a929-f57af750bcfa"),
				new SelectListItem(localizer?["deviceStatus"]?.Value ?? "deviceStatus", "cec84844-9fe7-4623-ab3a-8413e6dfef1f"),
				new SelectListItem(localizer?["deviceVersionName"]?.Value ?? "deviceVersionName", "88298eb3-33c3-42da-a1c5-4dc98da6c5f6"),
				new SelectListItem(localizer?["empNo"]?.Value ?? "empNo", "f861d29a-4653-4fd5-8cc7-ba30999da85e"),
				new SelectListItem(localizer?["enrolledType"]?.Value ?? "enrolledType", "255c5448-4c9c-41e8-8584-485ae287251f"),
				new SelectListItem(localizer?["googleDeviceId"]?.Value ?? "googleDeviceId", "ab661a6a-c9f2-480f-98b8-8b9861dfef6f"),
				new SelectListItem(localizer?["imei"]?.Value ?? "imei", "74d82c4c-68df-44e3-95a3-0de364d6eb06"),
				new SelectListItem(localizer?["isRooting"]?.Value ?? "isRooting", "e455313f-ba50-4334-8a35-c3f95e046432"),
				new SelectListItem(localizer?["knoxId"]?.Value ?? "knoxId", "4a3689d1-87c0-4f43-ae32-fe5edc7503bc"),
				new SelectListItem(localizer?["macAddress"]?.Value ?? "macAddress", "97de415d-0907-4e28-87d1-9d8c78740457"),
				new SelectListItem(localizer?["managementType"]?.Value ?? "managementType", "d5f63f18-aa1b-4ba4-8bf3-1c6fe13e17a9"),
				new SelectListItem(localizer?["mobileId"]?.Value ?? "mobileId", "7e92f188-2949-4a43-bdb4-60865fbddd0e"),
				new SelectListItem(localizer?["ownerShip"]?.Value ?? "ownerShip", "4208cc37-e0b6-4e99-a8b9-6524245d2e37"),
				new SelectListItem(localizer?["phone"]?.Value ?? "phone", "e36c4d8b-078b-47f5-ac79-c52e61fefbfc"),
				new SelectListItem(localizer?["platform"]?.Value ?? "platform", "7d486df6-1958-4dd4-9d58-a28671ea7e2a"),
				new SelectListItem(localizer?["serialNumber"]?.Value ?? "serialNumber", "9edf46a2-8dea-4e09-bffb-901ca16be44f"),
				new SelectListItem(localizer?["sharedDeviceType"]?.Value ?? "sharedDeviceType", "8fca836b-4bc2-4961-85c9-f78eaeb0f000"),
				new SelectListItem(localizer?["stageDeviceId"]?.Value ?? "stageDeviceId", "3bafca3c-eb8d-4e9f-808d-bb3fb5013159"),
				new SelectListItem(localizer?["tenantId"]?.Value ?? "tenantId", "7172f772-7929-4283-92c0-72bacafaec6b"),
				new SelectListItem(localizer?["updated"]?.Value ?? "updated", "2da74d90-174a-425f-958e-f923dc304207"),
				new SelectListItem(localizer?["userId"]?.Value ?? "userId", "2fbfb7ea-3975-49ef-96c9-95cd18834f48"),
				new SelectListItem(localizer?["userName"]?.Value ?? "userName", "a57bf2c7-1b44-49cf-9858-baa95674ea7e")
			};
		}

		/// <summary>
		/// Source attributes for SourceType 8; like the previous list, each camelCase key doubles
		/// as the fallback label and each Value is a fixed GUID.
		/// </summary>
		private List<SelectListItem> GetProgetDataAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["id"]?.Value ?? "id", "9c0b3dc5-6b82-49c0-a3a8-719a75cc0d01"),
				new SelectListItem(localizer?["uuid"]?.Value ?? "uuid", "c66f7f9a-36c2-4ef5-8f8f-f6d6c65a2e92"),
				new SelectListItem(localizer?["locked"]?.Value ?? "locked", "3a95a2c4-d21b-4a1d-b8d8-7e3f9db9b63c"),
				new SelectListItem(localizer?["vendor"]?.Value ?? "vendor", "8d4d53b7-fd53-45df-a47e-b08d6d2d3d78"),
				new SelectListItem(localizer?["model"]?.Value ?? "model", "58c833c9-f0fc-4429-a597-c15b8b4f918d"),
				new SelectListItem(localizer?["dep"]?.Value ?? "dep", "bb646d91-9314-46f2-9b61-63f08e090d5f"),
				new SelectListItem(localizer?["imei"]?.Value ?? "imei", "aa64d856-274f-4dbb-bb9c-6c9558b2b1b2"),
				new SelectListItem(localizer?["serialNumber"]?.Value ?? "serialNumber", "6b96c7f2-d8f5-4c63-9e9c-f0d4a7d2b13a"),
				new SelectListItem(localizer?["operatingSystem"]?.Value ?? "operatingSystem", "81d4b5cb-81e2-4907-b62b-d4dbd5669ef3"),
				new SelectListItem(localizer?["lastContact"]?.Value ?? "lastContact", "2db2dc5d-8d52-4f57-90b2-cabceaf87d6e"),
				new SelectListItem(localizer?["activation"]?.Value ?? "activation", "f56e5d2c-2e5f-4d0f-80d4-5a2df4dffbc1"),
				new SelectListItem(localizer?["active"]?.Value ?? "active", "ec8d6a5b-c3d6-4496-a03f-4dc0cbdb7e42"),
				new SelectListItem(localizer?["securityStatus"]?.Value ?? "securityStatus", "4d769e76-927d-40a8-bdcb-5d04dcb653fd"),
				new SelectListItem(localizer?["ownership"]?.Value ?? "ownership", "cd59e267-a08c-45b9-a6b2-4f80a2cf1fd5"),
				new SelectListItem(localizer?["language"]?.Value ?? "language", "9bc3d145-22d8-48b6-9ef8-fd84df66f55d"),
				new SelectListItem(localizer?["mdmClientVersion"]?.Value ?? "mdmClientVersion", "5ec90cfb-7fcb-4e8f-b6bc-dad25b981fd8"),
				new SelectListItem(localizer?["securityPatch"]?.Value ?? "securityPatch", "d42d318f-b15d-4f88-a2cf-7dfe82d8261b"),
				new SelectListItem(localizer?["buildNumber"]?.Value ?? "buildNumber", "afbe9bc2-8e0c-41af-a056-872ce6d59b2c"),
				new SelectListItem(localizer?["bootloaderVersion"]?.Value ?? "bootloaderVersion", "27f2d0cf-7af7-45f7-bf0d-9d53d0dc0b76"),
				new SelectListItem(localizer?["roamingAllowed"]?.Value ?? "roamingAllowed", "bb4db530-f1b2-49f8-b278-50c9fd1d0a7c"),
				new SelectListItem(localizer?["availableStorage"]?.Value ?? "availableStorage", "a1b73473-6ec4-40fd-90fd-9888a6d2e936"),
				new SelectListItem(localizer?["totalStorage"]?.Value ?? "totalStorage", "dbe912e0-f9a5-4737-8d87-c4df1af7f3d8"),
				new SelectListItem(localizer?["progetId"]?.Value ?? "progetId", "d67c9476-f6d7-4b29-b0e2-d4bbcc4cb45c"),
				new SelectListItem(localizer?["activatedAt"]?.Value ?? "activatedAt", "60dc4b98-7bfb-4463-9b67-7417642d0ff2"),
				new SelectListItem(localizer?["androidEnterpriseStatus"]?.Value ?? "androidEnterpriseStatus", "bd581ea8-4180-478f-9bb4-0cbf8f95fbb4"),
				new SelectListItem(localizer?["updateStatus"]?.Value ?? "updateStatus", "0b9273cf-b4c8-4c08-93a5-1e0df9f6fd87"),
				new SelectListItem(localizer?["googleServices"]?.Value ?? "googleServices", "90d5fd3f-8037-44e6-a228-80c59bc18b43"),
				new SelectListItem(localizer?["declarativeManagement"]?.Value ?? "declarativeManagement", "7f4c6582-fb93-40df-9959-b59f7d4d6c6d"),
				new SelectListItem(localizer?["wifiMacAddress"]?.Value ?? "wifiMacAddress", "3f4c01cf-6853-4de8-9ff4-3d5711dc3af1")
			};
		}

		/// <summary>
		/// Base source attributes for SourceType 5: one fixed entry. UpdateSourceAttributes appends
		/// any additionalAttributes after it, such as the list built by
		/// PrepareSourceCustomAttributeList.
		/// </summary>
		private List<SelectListItem> GetVirtualizationAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Name"]?.Value ?? "Name", "2db62397-296a-495b-9e66-1c9fda46344b"),
			};
		}

		/// <summary>
		/// Source attributes for SourceType 6. Text and Value are the same field name and are not
		/// localized; UpdateSourceAttributes appends CustomAttributes after these entries.
		/// </summary>
		private List<SelectListItem> GetKaseyaAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem("ComputerName", "ComputerName"),
				new SelectListItem("IPAddress", "IPAddress"),
				new SelectListItem("OSVersion", "OSVersion"),
				new SelectListItem("OperatingSystem", "OperatingSystem"),
				new SelectListItem("MacAddr", "MacAddr"),
				new SelectListItem("LastLoggedInUser", "LastLoggedInUser"),
				new SelectListItem("CurrentUser", "CurrentUser"),
				new SelectListItem("SystemSerialNumber", "SystemSerialNumber"),
				new SelectListItem("DomainWorkgroup", "DomainWorkgroup"),
				new SelectListItem("LastRebootTime", "LastRebootTime"),
				new SelectListItem("FirstCheckIn", "FirstCheckIn"),
				new SelectListItem("LastCheckInTime", "LastCheckInTime"),
				new SelectListItem("ConnectionGatewayIP", "ConnectionGatewayIP"),
				new SelectListItem("DNSServer1", "DNSServer1"),
				new SelectListItem("DNSServer2", "DNSServer2"),
				new SelectListItem("DHCPServer", "DHCPServer"),
				new SelectListItem("DnsComputerName", "DnsComputerName"),
				new SelectListItem("ChassisType", "ChassisType"),
				new SelectListItem("ChassisSerialNumber", "ChassisSerialNumber"),
				new SelectListItem("Manufacturer", "Manufacturer"),
				new SelectListItem("ProductName", "ProductName"),
				new SelectListItem("MotherboardManufacturer", "MotherboardManufacturer"),
				new SelectListItem("MotherboardProduct", "MotherboardProduct"),
				new SelectListItem("MotherboardVersion", "MotherboardVersion"),
				new SelectListItem("MotherboardSerialNumber", "MotherboardSerialNumber"),
				new SelectListItem("DiskDriveType", "DiskDriveType"),
				new SelectListItem("CpuType", "CpuType"),
				new SelectListItem("RamMBytes", "RamMBytes"),
				new SelectListItem("MaxMemorySize", "MaxMemorySize"),
				new SelectListItem("MemorySlots", "MemorySlots"),
				new SelectListItem("MachineGroup", "MachineGroup"),
				new SelectListItem("MachineGroupId", "MachineGroupId")
			};
		}

		/// <summary>
		/// Source attributes for SourceType 9; Text equals Value with no localization, and
		/// CustomAttributes is appended after them as for type 6.
		/// </summary>
		private List<SelectListItem> GetMicrosoftIntuneAttributes() {
			return new List<SelectListItem>
			{
				new SelectListItem("Id", "Id"),
				new SelectListItem("DeviceName", "DeviceName"),
				new SelectListItem("ManagedDeviceName", "ManagedDeviceName"),
				new SelectListItem("Model", "Model"),
				new SelectListItem("Manufacturer", "Manufacturer"),
				new SelectListItem("SerialNumber", "SerialNumber"),
				new SelectListItem("Imei", "Imei"),
				new SelectListItem("Meid", "Meid"),
				new SelectListItem("OperatingSystem", "OperatingSystem"),
				new SelectListItem("OsVersion", "OsVersion"),
				new SelectListItem("WiFiMacAddress", "WiFiMacAddress"),
				new SelectListItem("EthernetMacAddress", "EthernetMacAddress"),
				new SelectListItem("PhysicalMemoryInBytes", "PhysicalMemoryInBytes"),
				new SelectListItem("TotalStorageSpaceInBytes", "TotalStorageSpaceInBytes"),
				new SelectListItem("FreeStorageSpaceInBytes", "FreeStorageSpaceInBytes"),
				new SelectListItem("AzureADDeviceId", "AzureADDeviceId"),
				new SelectListItem("AzureADRegistered", "AzureADRegistered"),
				new SelectListItem("UserDisplayName", "UserDisplayName"),
				new SelectListItem("UserId", "UserId"),
				new SelectListItem("EmailAddress", "EmailAddress"),
				new SelectListItem("EnrolledDateTime", "EnrolledDateTime"),
				new SelectListItem("LastSyncDateTime", "LastSyncDateTime"),
				new SelectListItem("ComplianceState", "ComplianceState"),
				new SelectListItem("DeviceRegistrationState", "DeviceRegistrationState"),
				new SelectListItem("JailBroken", "JailBroken"),
				new SelectListItem("PhoneNumber", "PhoneNumber"),
				new SelectListItem("SubscriberCarrier", "SubscriberCarrier"),
				new SelectListItem("AndroidSecurityPatchLevel", "AndroidSecurityPatchLevel")
			};
		}

		/// <summary>
		/// Object types for SourceType 0. Values are the indexes "0" to "3" within this list only;
		/// the same value stands for a different object type in each source's list.
		/// </summary>
		private List<SelectListItem> GetAgentObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Agent Windows"]?.Value ?? "Agent Windows", "0"),
				new SelectListItem(localizer?["Agent Android"]?.Value ?? "Agent Android", "1"),
				new SelectListItem(localizer?["Agent SCCM"]?.Value ?? "Agent SCCM", "2"),
				new SelectListItem(localizer?["Agent Intune"]?.Value ?? "Agent Intune", "3")
			};
		}

		/// <summary>
		/// Object types for SourceType 1: a single entry with value "0".
		/// </summary>
		private List<SelectListItem> GetDirectoryServiceObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Workstation"]?.Value ?? "Workstation", "0")
			};
		}

		/// <summary>
		/// Object types for SourceType 2, valued "0" to "4" in display order.
		/// </summary>
		private List<SelectListItem> GetNetworkObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Workstation"]?.Value ?? "Workstation", "0"),
				new SelectListItem(localizer?["Server"]?.Value ?? "Server", "1"),
				new SelectListItem(localizer?["Printer"]?.Value ?? "Printer", "2"),
				new SelectListItem(localizer?["Network device"]?.Value ?? "Network device", "3"),
				new SelectListItem(localizer?["Unknown device"]?.Value ?? "Unknown device", "4")
			};
		}

		/// <summary>
		/// Single object type entry used for both SourceType 3 and SourceType 7.
		/// </summary>
		private List<SelectListItem> GetDatabaseObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Database record"]?.Value ?? "Database record", "0")
			};
		}

		/// <summary>
		/// Object types for SourceType 4: one entry, value "0".
		/// </summary>
		private List<SelectListItem> GetSamsungKnoxObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Device"]?.Value ?? "Device", "0"),
			};
		}

		/// <summary>
		/// Object types for SourceType 8: one entry, value "0".
		/// </summary>
		private List<SelectListItem> GetProgetObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["Device"]?.Value ?? "Device", "0")
			};
		}

		/// <summary>
		/// Object types for SourceType 5, valued "0" to "6". The last three pass the
		/// LocalizedString itself to ?? and rely on its implicit conversion to string; with no
		/// localizer the fallback text is used, as in the other entries.
		/// </summary>
		private List<SelectListItem> GetVirtualizationObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer?["VMware host"]?.Value ?? "VMware host", "0"),
				new SelectListItem(localizer?["Hyper-V host"]?.Value ?? "Hyper-V host", "1"),
				new SelectListItem(localizer?["VMware virtual machine"]?.Value ?? "VMware virtual machine", "2"),
				new SelectListItem(localizer?["Hyper-V virtual machine"]?.Value ?? "Hyper-V virtual machine", "3"),
				new SelectListItem(localizer?["VMware cluster"] ?? "VMware cluster", "4"),
				new SelectListItem(localizer?["VMware network"] ?? "VMware network", "5"),
				new SelectListItem(localizer?["VMware datastore"] ?? "VMware datastore", "6")
			};
		}

		/// <summary>
		/// Object types for SourceType 6. It checks localizer against null directly instead of
		/// using ?., which yields the same fallback when no localizer is set.
		/// </summary>
		private List<SelectListItem> GetKaseyaObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer != null ? localizer["Kaseya Agent"].Value : "Kaseya Agent", "0")
			};
		}

		/// <summary>
		/// Object types for SourceType 9: one entry, value "0", using the same explicit null check.
		/// </summary>
		private List<SelectListItem> GetMicrosoftIntuneObjectTypes() {
			return new List<SelectListItem>
			{
				new SelectListItem(localizer != null ? localizer["Agent Intune"].Value : "Agent Intune", "0")
			};
		}

		/// <summary>
		/// The configuration being edited. Its SourceType chooses the branch in
		/// UpdateSourceAttributes, UpdateSourceObjectTypes and ApplyModelErrors, and both
		/// constructors set it, so it is non-null after construction.
		/// </summary>
		public DataSourceSynchronizationConfigVM Config { get; set; }

		/// <summary>
		/// Extra source attributes appended only when SourceType is 6 or 9. Starts empty, so those
		/// types show just their fixed list unless the caller fills this first.
		/// </summary>
		public List<SelectListItem> CustomAttributes { get; set; } = new List<SelectListItem>();

		/// <summary>
		/// Null until UpdateSourceAttributes runs. A SourceType outside 0–9 matches no branch and
		/// leaves it unchanged.
		/// </summary>
		public SelectList? SourceAttributeList { get; private set; }

		/// <summary>
		/// Filled by UpdateDestinationAttributes; the other nullable lists below are each filled by
		/// their own Update method and stay null until it runs.
		/// </summary>
		public SelectList? DestinationAttributeList { get; private set; }
		public SelectList? TypeOfRelationList { get; private set; }
		public SelectList? TypeOfCIList { get; private set; }
		public SelectList? SeparatorCharacterList { get; private set; }
		public SelectList? TypeOfRewritingList { get; private set; }
		public SelectList? SourceObjectTypeList { get; private set; }
		/// <summary>
		/// Controller, action and value field used to load destination object types. They default
		/// to the CI-type child lookup, and UpdateDestinationAttributes switches all three for the
		/// MicrosoftIntune type.
		/// </summary>
		public string? DestinationObjectTypeDataSourceController { get; set; } = "AssetCITypes";
		public string? DestinationObjectTypeDataSourceAction { get; set; } = "AllChildsForCIType";
		public string? DestinationObjectTypeDataValueField { get; set; } = "id";

		/// <summary>
		/// Stores the localizer so every Get method and UpdateTypeOfRewritingAttributes can
		/// translate labels, and starts with an empty configuration.
		/// </summary>
		public DataSourceSynchronizationConfigFormVM(IStringLocalizer localizer) : base("DataSourceSynchronizationConfig/EditableDataSourceSyncConfig") {
			this.localizer = localizer;
			this.Config = new DataSourceSynchronizationConfigVM();
		}

		/// <summary>
		/// Leaves localizer null, so every list built through this instance shows its fallback
		/// English text.
		/// </summary>
		public DataSourceSynchronizationConfigFormVM() : base("DataSourceSynchronizationConfig/EditableDataSourceSyncConfig") {
			this.Config = new DataSourceSynchronizationConfigVM();
		}
		/// <summary>
		/// Replaces SourceAttributeList based on Config.SourceType. Types 3 and 7 get an empty
		/// list, and any value with no branch leaves the previous list in place.
		/// additionalAttributes is used only for type 5, while types 6 and 9 take CustomAttributes
		/// instead.
		/// </summary>
		public void UpdateSourceAttributes(List<SelectListItem>? additionalAttributes = null) {
			if(Config.SourceType == 0) {
				this.SourceAttributeList = new SelectList(GetAgentAttributes(), "Value", "Text");
			}
			else if(Config.SourceType == 1) {
				this.SourceAttributeList = new SelectList(GetDirectoryServiceAttributes(), "Value", "Text");
			}
			else if(Config.SourceType == 2) {
				this.SourceAttributeList = new SelectList(GetNetworkAttributes(), "Value", "Text");
			}
			else if(Config.SourceType == 3) {
				this.SourceAttributeList = new SelectList(new List<SelectListItem>(), "Value", "Text");
			}
			else if(Config.SourceType == 4) {
				this.SourceAttributeList = new SelectList(GetSamsungKnoxAttributes(), "Value", "Text");
			}
			else if(Config.SourceType == 5) {
				// For example, two additional items give three options: the fixed "Name" entry
				// first, followed by the two additional items. A null argument gives just the
				// fixed entry.
				this.SourceAttributeList = new SelectList(additionalAttributes != null 
					? GetVirtualizationAttributes().Concat(additionalAttributes).ToList()
					: GetVirtualizationAttributes(), "Value", "Text");
			}
			else if(Config.SourceType == 6) {
				this.SourceAttributeList = new SelectList(GetKaseyaAttributes().Concat(CustomAttributes), "Value", "Text");
			}
			else if(Config.SourceType == 9) {
				this.SourceAttributeList = new SelectList(GetMicrosoftIntuneAttributes().Concat(CustomAttributes), "Value", "Text");
			}
			else if(Config.SourceType == 7) {
				this.SourceAttributeList = new SelectList(new List<SelectListItem>(), "Value", "Text");
			} else if(Config.SourceType == 8) {
				this.SourceAttributeList = new SelectList(GetProgetDataAttributes(), "Value", "Text");
			}
		}

		/// <summary>
		/// Builds entries from DTOs without touching this object's state; the caller decides where
		/// they go, for example as additionalAttributes for SourceType 5. Attribute entries come
		/// first, then tag categories, each label prefixed with its kind. Both kinds use the bare
		/// Id string as value, so the two inputs share one value space. Passing null for either
		/// list throws when foreach starts.
		/// </summary>
		public List<SelectListItem> PrepareSourceCustomAttributeList(List<VCustomAttributeDto> customAttributes, List<VInfrastructureTagCategoryDto> tagCategories) {
			var result = new List<SelectListItem>();

			//attributes
			foreach(var custAttr in customAttributes) {
				result.Add(new SelectListItem("attribute - " + custAttr.Name, custAttr.Id.ToString()));
			}

			//tags
			foreach(var tagCat in tagCategories) {
				result.Add(new SelectListItem("tag category - " + tagCat.Name, tagCat.Id.ToString()));
			}

			return result;
		}

		/// <summary>
		/// Adds two entries per relation type, one for each direction. For Id 5 named "parent" with
		/// inverse "child", the options are "parent &lt;-&gt; child" with value "5" and "child
		/// &lt;-&gt; parent" with value "_INVERTED_5". The prefix is the only thing that marks the
		/// reversed direction. An empty input gives an empty list.
		/// </summary>
		public void UpdateTypeOfRelations(List<CIRelationTypeDto> typeOfRelations) {
			var items = new List<SelectListItem>();

			foreach(CIRelationTypeDto typeOfRelation in typeOfRelations) {
				items.Add(new SelectListItem(typeOfRelation.NameTranslated + " <-> " + typeOfRelation.InverseNameTranslated, typeOfRelation.Id.ToString()));
				items.Add(new SelectListItem(typeOfRelation.InverseNameTranslated + " <-> " + typeOfRelation.NameTranslated, "_INVERTED_" + typeOfRelation.Id.ToString()));
			}
			this.TypeOfRelationList = new SelectList(items, "Value", "Text");
		}

		/// <summary>
		/// One entry per CI type, using its translated name as label and its Id as value; input
		/// order is kept.
		/// </summary>
		public void UpdateTypeOfCIs(List<AssetCITypeDto> typeOfCIs) {
			var items = new List<SelectListItem>();

			foreach(AssetCITypeDto typeOfCI in typeOfCIs) {
				items.Add(new SelectListItem(typeOfCI.NameTranslated, typeOfCI.Id.ToString()));
			}
			this.TypeOfCIList = new SelectList(items, "Value", "Text");
		}

		/// <summary>
		/// Labels the CI name and CI description system attributes with a "CI " prefix, so an
		/// attribute labelled "Name" appears as "CI Name", and uses every other label unchanged.
		/// Only the MicrosoftIntune type changes the destination object type endpoint and value
		/// field. Any other type leaves those three properties as they are and does not reset them
		/// to the defaults.
		/// </summary>
		public void UpdateDestinationAttributes(List<AttributeDefinitionDto> attributes, SyncDataSourceType type) {
			var items = new List<SelectListItem>();

			foreach(AttributeDefinitionDto attribute in attributes) {
				// Compares the system code, not the label, so the prefix holds in any language.
				if(attribute.SystemAttributeCode == SystemAttributeCode.CIName || attribute.SystemAttributeCode == SystemAttributeCode.CIDescription) {
					items.Add(new SelectListItem("CI " + attribute.LabelTranslated, attribute.Id.ToString()));
				} else {
					items.Add(new SelectListItem(attribute.LabelTranslated, attribute.Id.ToString()));
				}
			}
			this.DestinationAttributeList = new SelectList(items, "Value", "Text");
			if(type == SyncDataSourceType.MicrosoftIntune) {
				// Object types for this source come from the agent-type lookup, and its value
				// field is "Id" with a capital I, unlike the default "id".
				this.DestinationObjectTypeDataSourceController = "Agents";
				this.DestinationObjectTypeDataSourceAction = "AllAgentTypesForList";
				this.DestinationObjectTypeDataValueField = "Id";
			}
		}

		/// <summary>
		/// Builds the two rewriting options, whose values are the integer enum values written as
		/// strings. It then gives every mapping without a rewriting choice the first option,
		/// Always, while keeping choices that already exist. Config.FieldMapping.Mappings must be
		/// non-null.
		/// </summary>
		public void UpdateTypeOfRewritingAttributes() {
			var items = new List<SelectListItem> {
				new SelectListItem(localizer?["Always update"].Value ?? "Update", ((int)DataSourceFieldRewritingType.Always).ToString()),
				new SelectListItem(localizer?["Not update if empty"].Value ?? "Not update if empty", ((int)DataSourceFieldRewritingType.NotUpdateIfEmpty).ToString()),
			};

			this.TypeOfRewritingList = new SelectList(items, "Value", "Text");
			// With the two fixed items above this check passes, so the defaulting loop always
			// runs.
			if(TypeOfRewritingList.Count() > 0) {
				foreach(var mapping in Config.FieldMapping.Mappings) {
					if(mapping.TypeOfRewritingId == null) {
						mapping.TypeOfRewritingId = TypeOfRewritingList.FirstOrDefault()?.Value;
					}
				}
			}
		}

		/// <summary>
		/// Fixed separator choices. "Enter" is a word token, not a character, so whatever reads the
		/// chosen value must handle it by name.
		/// </summary>
		public void UpdateSeparatorCharacterAttributes() {
			var items = new List<SelectListItem>() {
				new SelectListItem(";", ";"),
				new SelectListItem(",",","),
				new SelectListItem("Enter", "Enter"),
				new SelectListItem("-", "-")
			};

			this.SeparatorCharacterList = new SelectList(items, "Value", "Text");
		}

		/// <summary>
		/// Replaces SourceObjectTypeList using the same SourceType branches as
		/// UpdateSourceAttributes. Types 3 and 7 share the single database-record entry, and an
		/// unmatched value keeps the previous list.
		/// </summary>
		public void UpdateSourceObjectTypes() {
			if(Config.SourceType == 0) {
				this.SourceObjectTypeList = new SelectList(GetAgentObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 1) {
				this.SourceObjectTypeList = new SelectList(GetDirectoryServiceObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 2) {
				this.SourceObjectTypeList = new SelectList(GetNetworkObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 3) {
				this.SourceObjectTypeList = new SelectList(GetDatabaseObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 4) {
				this.SourceObjectTypeList = new SelectList(GetSamsungKnoxObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 5) {
				this.SourceObjectTypeList = new SelectList(GetVirtualizationObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 6) {
				this.SourceObjectTypeList = new SelectList(GetKaseyaObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 9) {
				this.SourceObjectTypeList = new SelectList(GetMicrosoftIntuneObjectTypes(), "Value", "Text");
			}
			else if(Config.SourceType == 7) {
				this.SourceObjectTypeList = new SelectList(GetDatabaseObjectTypes(), "Value", "Text");
			} else if(Config.SourceType == 8) {
				this.SourceObjectTypeList = new SelectList(GetProgetObjectTypes(), "Value", "Text");
			}
		}

		/// <summary>
		/// Runs after model binding. For source types 6 and 9 it removes the model-state entry for
		/// the destination object type, along with any errors on it, so that field alone cannot
		/// make the model state invalid. Other source types are left unchanged.
		/// </summary>
		public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer) {
			if(Config.SourceType == 6 || Config.SourceType == 9) {
				modelState.Remove("Config.DestinationObjectTypeId");
			}
		}
	}
}
