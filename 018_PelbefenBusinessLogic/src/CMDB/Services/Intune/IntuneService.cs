/*
 * Reads managed devices from Intune through the Microsoft Graph SDK and converts them to
 * IntuneManagedDevice objects. The constructor builds a single Graph client authenticated with a
 * client-secret credential, and both queries share it. GetManagedDevicesAsync follows OData next
 * links page by page until none remain, while GetManagedDeviceAsync fetches one device by id. Both
 * pass each device through Map.
 */
using Azure.Identity;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Pelbefen.Services.Intune;
using Pelbefen.Shared.Intune;

namespace Pelbefen.BusinessLogic.CMDB.Services.Intune;

public class IntuneService : Pelbefen.Services.Intune.IIntuneService
{
    /// <summary>
    /// Created once in the constructor and reused by every query on this instance.
    /// </summary>
    private readonly GraphServiceClient _graphClient;

    public IntuneService(string tenantId, string clientId, string clientSecret)
    {
        var credential = new ClientSecretCredential(
            tenantId,
            clientId,
            clientSecret);

        // The .default scope requests the application permissions already granted to the app
        // registration, as the client-credentials flow requires.
        _graphClient = new GraphServiceClient(
            credential,
            ["https://graph.microsoft.com/.default"]);
    }

    public async Task<IReadOnlyCollection<IntuneManagedDevice>> GetManagedDevicesAsync(
        CancellationToken cancellationToken = default)
    {
        var devices = new List<IntuneManagedDevice>();

        // The $select list from GetSelectFields is set only on this first request; later pages are
        // requested from the next link URL exactly as returned.
        var response = await _graphClient.DeviceManagement.ManagedDevices.GetAsync(config =>
        {
            config.QueryParameters.Select = GetSelectFields();
        }, cancellationToken);

        while (response is not null)
        {
            if (response.Value != null)
            {
                foreach (var device in response.Value)
                    devices.Add(Map(device));
            }

            // A blank next link marks the last page. For example, three pages of results cause
            // three requests and produce one combined list.
            if (string.IsNullOrWhiteSpace(response.OdataNextLink))
                break;

            response = await _graphClient.DeviceManagement.ManagedDevices
                .WithUrl(response.OdataNextLink)
                .GetAsync(cancellationToken: cancellationToken);
        }

        return devices;
    }

    public async Task<IntuneManagedDevice?> GetManagedDeviceAsync(
        string deviceId,
        CancellationToken cancellationToken = default)
    {
        // Blank or whitespace ids are rejected before any request is sent.
        if (string.IsNullOrWhiteSpace(deviceId))
            throw new ArgumentException("Device ID cannot be empty.", nameof(deviceId));

        var device = await _graphClient.DeviceManagement.ManagedDevices[deviceId].GetAsync(config =>
        {
            config.QueryParameters.Select = GetSelectFields();
        }, cancellationToken);

        // A null response is returned as null instead of being mapped.
        return device is null ? null : Map(device);
    }

    private static string[] GetSelectFields()
    {
        // Properties not listed here are not requested, so the matching fields in Map stay at
        // their defaults. Each entry must be a Graph managed device property name.
        return
        [
            "id",
            "deviceName",
            "managedDeviceName",
            "model",
            "manufacturer",
            "serialNumber",
            "imei",
            "operatingSystem",
            "osVersion",
            "wiFiMacAddress",
            "ethernetMacAddress",
            "physicalMemoryInBytes",
            "azureADDeviceId",
            "userDisplayName",
            "userId",
            "emailAddress",
            "enrolledDateTime",
            "lastSyncDateTime",
            "complianceState",
            "deviceRegistrationState",
            "azureADRegistered",
            "jailBroken",
            "phoneNumber",
            "subscriberCarrier",
            "meid",
            "totalStorageSpaceInBytes",
            "freeStorageSpaceInBytes",
            "androidSecurityPatchLevel"
        ];
    }

    /// <summary>
    /// Copies fields one to one. The compliance and registration states are converted to their
    /// names with ToString, or left null when absent.
    /// </summary>
    private static IntuneManagedDevice Map(ManagedDevice device)
    {
        return new IntuneManagedDevice
        {
            Id = device.Id,
            DeviceName = device.DeviceName,
            ManagedDeviceName = device.ManagedDeviceName,
            Model = device.Model,
            Manufacturer = device.Manufacturer,
            SerialNumber = device.SerialNumber,
            Imei = device.Imei,

            OperatingSystem = device.OperatingSystem,
            OsVersion = device.OsVersion,

            WiFiMacAddress = device.WiFiMacAddress,
            EthernetMacAddress = device.EthernetMacAddress,

            PhysicalMemoryInBytes = device.PhysicalMemoryInBytes,

            AzureADDeviceId = device.AzureADDeviceId,
            UserDisplayName = device.UserDisplayName,
            UserId = device.UserId,
            EmailAddress = device.EmailAddress,

            EnrolledDateTime = device.EnrolledDateTime,
            LastSyncDateTime = device.LastSyncDateTime,

            ComplianceState = device.ComplianceState?.ToString(),
            DeviceRegistrationState = device.DeviceRegistrationState?.ToString(),
            AzureADRegistered = device.AzureADRegistered,
            JailBroken = device.JailBroken,

            PhoneNumber = device.PhoneNumber,
            SubscriberCarrier = device.SubscriberCarrier,
            Meid = device.Meid,

            TotalStorageSpaceInBytes = device.TotalStorageSpaceInBytes,
            FreeStorageSpaceInBytes = device.FreeStorageSpaceInBytes,

            AndroidSecurityPatchLevel = device.AndroidSecurityPatchLevel
        };
    }
}
