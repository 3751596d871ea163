/*
 * Pulls device records from a remote device API and feeds them into the shared synchronization
 * pipeline of BaseDataSynchronizationService as Device business objects. Synchronize first runs
 * the base synchronization, then fetches the device list through GetDevices, hands each record to
 * ProcessSourceObject, and commits the context once at the end. GetDevices builds credentials from
 * the configured synchronization options, decrypts the client secret, obtains an access token and
 * uses it for the device request. GetSourceAttributes supplies the fixed set of attribute
 * definitions, each an Id and a name, that describe the incoming device fields.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;

namespace Pelbefen.BusinessLogic.CMDB.Services;
/// <summary>
/// Service for synchronizing data from Samsung Knox into the CMDB system.
/// </summary>
public class SamsungKnoxDataSynchronizationService : BaseDataSynchronizationService
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SamsungKnoxDataSynchronizationService"/> class.
  /// </summary>
  /// <param name="context">The data access context.</param>
  /// <param name="config">The data source synchronization configuration.</param>
  /// <param name="logger">The logger instance.</param>
  public SamsungKnoxDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger)
      : base(context, config, logger, MHModule.Module2, BusinessObjectType.Device)
  {
  }
  /// <summary>
  /// Gets the source reference key name.
  /// </summary>
  protected override string SourceReferenceKeyName => "";
  /// <summary>
  /// Synchronizes data from Samsung Knox.
  /// </summary>
  /// <returns>A task representing the asynchronous operation.</returns>
  public override async Task Synchronize()
  {
    // Debug-level start and end markers bracket the whole run, so a start entry with no matching
    // completion entry means the run stopped partway.
    logger.LogDebug("Samsung Knox data synchronization started.");

    // The base synchronization runs before any device is fetched, so whatever it prepares is in
    // place before ProcessSourceObject is called.
    await base.Synchronize();
    // The full device list is loaded into memory before processing starts, so a failure while
    // authenticating or fetching means no record from this run is processed.
    List<SamsungKnoxApiClient.SamsungKnox_Device_Data> values = await GetDevices();


    // Records are processed one at a time, each awaited before the next begins, because they share
    // the same context.
    foreach (SamsungKnoxApiClient.SamsungKnox_Device_Data value in values)
    {
      await ProcessSourceObject(value);
    }

    // This method commits only once, after every record has been processed; an exception thrown
    // inside the loop skips this commit.
    await context.CommitAsync();

    logger.LogDebug("Samsung Knox data synchronization completed.");
  }

  /// <summary>
  /// Gets the source attributes for this synchronization.
  /// </summary>
  /// <returns>List of attribute definitions.</returns>
  protected override List<AttributeDefinition> GetSourceAttributes()
  {
    // A new list is built on every call, but the Ids are literal GUIDs, so every call yields the
    // same Id for the same attribute name.
    return
    [
      new AttributeDefinition
      {
        // The Id is parsed from a constant, so the same attribute keeps the same identity across
        // runs and service instances.
        Id = Guid.Parse("0305ffa8-9b97-48c5-b8bf-7947ec173c1d"),
        Name = "buildNumber"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("ff3d4886-3f13-4fd1-ad2b-e6825d9589cf"),
        Name = "depId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("5ec51e94-826a-49a6-b6e9-f3fea1f860a6"),
        Name = "deviceId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("4da3dc91-847d-4856-aa3b-cb7e2fde1b84"),
        Name = "deviceKind"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("c775bfbb-4b02-45be-8420-2109c891bd67"),
        Name = "deviceModel"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("0bbefa95-6581-4e21-a929-f57af750bcfa"),
        Name = "deviceModelKind"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("cec84844-9fe7-4623-ab3a-8413e6dfef1f"),
        Name = "deviceStatus"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("88298eb3-33c3-42da-a1c5-4dc98da6c5f6"),
        Name = "deviceVersionName"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("f861d29a-4653-4fd5-8cc7-ba30999da85e"),
        Name = "empNo"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("255c5448-4c9c-41e8-8584-485ae287251f"),
        Name = "enrolledType"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("ab661a6a-c9f2-480f-98b8-8b9861dfef6f"),
        Name = "googleDeviceId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("74d82c4c-68df-44e3-95a3-0de364d6eb06"),
        Name = "imei"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("e455313f-ba50-4334-8a35-c3f95e046432"),
        Name = "isRooting"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("4a3689d1-87c0-4f43-ae32-fe5edc7503bc"),
        Name = "knoxId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("97de415d-0907-4e28-87d1-9d8c78740457"),
        Name = "macAddress"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("d5f63f18-aa1b-4ba4-8bf3-1c6fe13e17a9"),
        Name = "managementType"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("7e92f188-2949-4a43-bdb4-60865fbddd0e"),
        Name = "mobileId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("4208cc37-e0b6-4e99-a8b9-6524245d2e37"),
        Name = "ownerShip"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("e36c4d8b-078b-47f5-ac79-c52e61fefbfc"),
        Name = "phone"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("7d486df6-1958-4dd4-9d58-a28671ea7e2a"),
        Name = "platform"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("9edf46a2-8dea-4e09-bffb-901ca16be44f"),
        Name = "serialNumber"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("8fca836b-4bc2-4961-85c9-f78eaeb0f000"),
        Name = "sharedDeviceType"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("3bafca3c-eb8d-4e9f-808d-bb3fb5013159"),
        Name = "stageDeviceId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("7172f772-7929-4283-92c0-72bacafaec6b"),
        Name = "tenantId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("2da74d90-174a-425f-958e-f923dc304207"),
        Name = "updated"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("2fbfb7ea-3975-49ef-96c9-95cd18834f48"),
        Name = "userId"
      },
      new AttributeDefinition
      {
        Id = Guid.Parse("a57bf2c7-1b44-49cf-9858-baa95674ea7e"),
        Name = "userName"
      }
    ];
  }

  /// <summary>
  /// Retrieves devices from the Samsung Knox API.
  /// </summary>
  /// <returns>List of Samsung Knox device data.</returns>
  private async Task<List<SamsungKnoxApiClient.SamsungKnox_Device_Data>> GetDevices()
  {
    // All connection settings come from the configuration passed to the constructor; nothing is
    // cached between calls.
    string url = config.SynchronizationOptions.Url;
    // The client id is sent as "ClientId@TenantName". For example, ClientId "abc" and TenantName
    // "t1" give "abc@t1", while a null TenantName gives "abc@".
    string clientId = $"{config.SynchronizationOptions.ClientId}@{config.SynchronizationOptions.TenantName ?? string.Empty}";

    // The secret is stored encrypted in the configuration and is decrypted only here, just before
    // the client is built.
    string secretValue = SecretCryptography.Decrypt(config.SynchronizationOptions.ClientSecret);

    using SamsungKnoxApiClient client = new(url, clientId, secretValue);

    // The token has to be obtained before the device request because GetDevices takes its
    // access_token as an argument; the using declaration disposes the client when the method
    // returns.
    SamsungKnoxApiClient.SamsungAuthorizationToken tokenData = await client.GetAuthorizationToken();
    List<SamsungKnoxApiClient.SamsungKnox_Device_Data> values = await client.GetDevices(tokenData.access_token);

    return values;
  }
}
