/*
 * Holds one managed device record: identity, hardware, operating system, user, enrolment,
 * compliance, network and storage fields, all freely settable with no validation or defaults.
 * Numeric, date and flag fields are nullable, so values that are missing stay null instead of
 * becoming zero or false. States such as compliance, registration and jailbroken are kept as plain
 * strings.
 */
namespace Pelbefen.Shared.Intune;

using System;

public class IntuneManagedDevice
{
    public string Id { get; set; }

    public string DeviceName { get; set; }

    public string ManagedDeviceName { get; set; }

    public string Model { get; set; }

    public string Manufacturer { get; set; }

    public string SerialNumber { get; set; }

    public string Imei { get; set; }

    public string OperatingSystem { get; set; }

    public string OsVersion { get; set; }

    public string WiFiMacAddress { get; set; }

    public string EthernetMacAddress { get; set; }

    /// <summary>
    /// Raw byte count; nothing here converts it to other units.
    /// </summary>
    public long? PhysicalMemoryInBytes { get; set; }

    public string AzureADDeviceId { get; set; }

    public string UserDisplayName { get; set; }

    public string UserId { get; set; }

    public string EmailAddress { get; set; }

    public DateTimeOffset? EnrolledDateTime { get; set; }

    public DateTimeOffset? LastSyncDateTime { get; set; }

    public string ComplianceState { get; set; }

    public string DeviceRegistrationState { get; set; }

    public bool? AzureADRegistered { get; set; }

    public string JailBroken { get; set; }

    public string PhoneNumber { get; set; }

    public string SubscriberCarrier { get; set; }

    public string Meid { get; set; }

    public long? TotalStorageSpaceInBytes { get; set; }

    /// <summary>
    /// Nullable on its own; nothing keeps it at or below TotalStorageSpaceInBytes.
    /// </summary>
    public long? FreeStorageSpaceInBytes { get; set; }

    public string AndroidSecurityPatchLevel { get; set; }
}
