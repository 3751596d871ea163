/*
 * Pulls device records from a remote API through ProgetApiClient and feeds them into asset
 * synchronization. Synchronize runs the base synchronization step and then logs in with the
 * configured client credentials. It pages through all devices, hands each one to
 * ProcessSourceObject, and commits once at the end. A failure to log in or to fetch any page
 * aborts the run before any device is processed. A failure on a single device is logged and
 * counted without stopping the others.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class ProgetDataSynchronizationService : BaseDataSynchronizationService
    {
        /// <summary>
        /// Fixes the module and business object type the base class works with to asset management
        /// and assets.
        /// </summary>
        public ProgetDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger) : base(context, config, logger, MHModule.AssetManagement, BusinessObjectType.Asset) { }

        protected override string SourceReferenceKeyName => "";

        /// <summary>
        /// Each source attribute has only a fixed Id and a Name, with no label; these names are the
        /// fields that mappings can refer to.
        /// </summary>
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            return new List<AttributeDefinition>()
            {
                new AttributeDefinition { Id = new Guid("9c0b3dc5-6b82-49c0-a3a8-719a75cc0d01"), Name = "Id" },
                new AttributeDefinition { Id = new Guid("c66f7f9a-36c2-4ef5-8f8f-f6d6c65a2e92"), Name = "Uuid" },
                new AttributeDefinition { Id = new Guid("3a95a2c4-d21b-4a1d-b8d8-7e3f9db9b63c"), Name = "Locked" },
                new AttributeDefinition { Id = new Guid("8d4d53b7-fd53-45df-a47e-b08d6d2d3d78"), Name = "Vendor" },
                new AttributeDefinition { Id = new Guid("58c833c9-f0fc-4429-a597-c15b8b4f918d"), Name = "Model" },
                new AttributeDefinition { Id = new Guid("bb646d91-9314-46f2-9b61-63f08e090d5f"), Name = "Dep" },
                new AttributeDefinition { Id = new Guid("aa64d856-274f-4dbb-bb9c-6c9558b2b1b2"), Name = "Imei" },
                new AttributeDefinition { Id = new Guid("6b96c7f2-d8f5-4c63-9e9c-f0d4a7d2b13a"), Name = "SerialNumber" },
                new AttributeDefinition { Id = new Guid("81d4b5cb-81e2-4907-b62b-d4dbd5669ef3"), Name = "OperatingSystem" },
                new AttributeDefinition { Id = new Guid("2db2dc5d-8d52-4f57-90b2-cabceaf87d6e"), Name = "LastContact" },
                new AttributeDefinition { Id = new Guid("f56e5d2c-2e5f-4d0f-80d4-5a2df4dffbc1"), Name = "Activation" },
                new AttributeDefinition { Id = new Guid("ec8d6a5b-c3d6-4496-a03f-4dc0cbdb7e42"), Name = "Active" },
                new AttributeDefinition { Id = new Guid("4d769e76-927d-40a8-bdcb-5d04dcb653fd"), Name = "SecurityStatus" },
                new AttributeDefinition { Id = new Guid("cd59e267-a08c-45b9-a6b2-4f80a2cf1fd5"), Name = "Ownership" },
                new AttributeDefinition { Id = new Guid("9bc3d145-22d8-48b6-9ef8-fd84df66f55d"), Name = "Language" },
                new AttributeDefinition { Id = new Guid("5ec90cfb-7fcb-4e8f-b6bc-dad25b981fd8"), Name = "MdmClientVersion" },
                new AttributeDefinition { Id = new Guid("d42d318f-b15d-4f88-a2cf-7dfe82d8261b"), Name = "SecurityPatch" },
                new AttributeDefinition { Id = new Guid("afbe9bc2-8e0c-41af-a056-872ce6d59b2c"), Name = "BuildNumber" },
                new AttributeDefinition { Id = new Guid("27f2d0cf-7af7-45f7-bf0d-9d53d0dc0b76"), Name = "BootloaderVersion" },
                new AttributeDefinition { Id = new Guid("bb4db530-f1b2-49f8-b278-50c9fd1d0a7c"), Name = "RoamingAllowed" },
                new AttributeDefinition { Id = new Guid("a1b73473-6ec4-40fd-90fd-9888a6d2e936"), Name = "AvailableStorage" },
                new AttributeDefinition { Id = new Guid("dbe912e0-f9a5-4737-8d87-c4df1af7f3d8"), Name = "TotalStorage" },
                new AttributeDefinition { Id = new Guid("d67c9476-f6d7-4b29-b0e2-d4bbcc4cb45c"), Name = "ProgetId" },
                new AttributeDefinition { Id = new Guid("60dc4b98-7bfb-4463-9b67-7417642d0ff2"), Name = "ActivatedAt" },
                new AttributeDefinition { Id = new Guid("bd581ea8-4180-478f-9bb4-0cbf8f95fbb4"), Name = "AndroidEnterpriseStatus" },
                new AttributeDefinition { Id = new Guid("0b9273cf-b4c8-4c08-93a5-1e0df9f6fd87"), Name = "UpdateStatus" },
                new AttributeDefinition { Id = new Guid("90d5fd3f-8037-44e6-a228-80c59bc18b43"), Name = "GoogleServices" },
                new AttributeDefinition { Id = new Guid("7f4c6582-fb93-40df-9959-b59f7d4d6c6d"), Name = "DeclarativeManagement" },
                new AttributeDefinition { Id = new Guid("3f4c01cf-6853-4de8-9ff4-3d5711dc3af1"), Name = "WifiMacAddress" }
            };
        }

        public override async Task Synchronize()
        {
            logger.LogInformation("Proget data synchronization started.");
            // The base synchronization step runs before any device is fetched.
            await base.Synchronize();

            List<ProgetDataItem> devices;
            try
            {
                // A fetch failure is logged and rethrown, so no device is processed and this
                // method commits nothing.
                devices = await GetDevices();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Proget data synchronization failed while fetching devices.");
                throw;
            }

            logger.LogInformation("Fetched {Count} device(s) from Proget.", devices.Count);

            int processed = 0;
            int failed = 0;
            foreach (ProgetDataItem item in devices)
            {
                try
                {
                    // Each device is handled on its own: an exception only increments failed and
                    // the loop moves on, so processed plus failed equals devices.Count.
                    await ProcessSourceObject(item);
                    processed++;
                }
                catch (Exception ex)
                {
                    failed++;
                    logger.LogWarning(ex, "Failed to process Proget device (Uuid: {Uuid}, Id: {Id}).", item.Uuid, item.Id);
                }
            }

            // One commit covers all devices processed in the loop, including those handled before
            // and after any failed device.
            await context.CommitAsync();
            logger.LogInformation("Proget data synchronization completed. Processed: {Processed}, Failed: {Failed}, Total: {Total}.", processed, failed, devices.Count);
        }

        private async Task<List<ProgetDataItem>> GetDevices()
        {
            string url = config.SynchronizationOptions.Url;
            string clientId = config.SynchronizationOptions.ClientId;
            // The stored client secret is decrypted just before the client is built.
            string clientSecret = SecretCryptography.Decrypt(config.SynchronizationOptions.ClientSecret!);

            logger.LogDebug("Connecting to Proget API at {Url}.", url);

            using ProgetApiClient client = new ProgetApiClient(url, clientId, clientSecret);

            ProgetDataLoginDto login;
            try
            {
                // A login failure is logged with the URL and rethrown, which aborts the
                // synchronization.
                login = await client.Login();
                logger.LogDebug("Successfully logged in to Proget API.");
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed to log in to Proget API at {Url}.", url);
                throw;
            }

            // Paging starts at offset 0 with pages of 20, and the login token is reused for every
            // page. The client, declared with using, stays open until this method returns.
            List<ProgetDataItem> items = await GetDevicesRecursive(client, login.Token, 20, 0);

            logger.LogDebug("Finished paging through Proget devices. Total retrieved: {Count}.", items.Count);

            return items;
        }

        /// <summary>
        /// Fetches one page and recurses for the rest, appending later pages after this one so the
        /// combined list keeps the API's order. Each further page adds one level of recursion.
        /// </summary>
        private async Task<List<ProgetDataItem>> GetDevicesRecursive(ProgetApiClient client, string token, int limit, int offset)
        {
            logger.LogDebug("Fetching Proget devices page (offset: {Offset}, limit: {Limit}).", offset, limit);

            ProgetData? resp;
            try
            {
                resp = await client.GetDevices(token, limit, offset);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Failed to fetch Proget devices page (offset: {Offset}, limit: {Limit}).", offset, limit);
                // The error is rethrown after logging, so a failure on any page discards the pages
                // already fetched.
                throw;
            }

            // A missing or empty item list ends paging even if the reported total is larger.
            if (resp.Items == null || resp.Items.Count == 0)
            {
                logger.LogDebug("No items returned at offset {Offset}. Stopping pagination.", offset);
                return new List<ProgetDataItem>();
            }

            logger.LogDebug("Received {ItemCount} item(s) at offset {Offset} (reported total: {Total}).", resp.Items.Count, offset, resp.Total);

            List<ProgetDataItem> result = new List<ProgetDataItem>(resp.Items);

            int nextOffset = offset + resp.Items.Count;
            // Paging ends when the reported total is reached or a page comes back short. With a
            // total of 45 and a limit of 20, offsets 0 and 20 return full pages and continue.
            // Offset 40 returns 5 items, and since 5 < 20 paging stops with 45 items collected.
            if (nextOffset >= resp.Total || resp.Items.Count < limit)
            {
                logger.LogDebug("Reached end of Proget device pages at offset {Offset}.", offset);
                return result;
            }
            var additionalItems = await GetDevicesRecursive(client, token, limit, nextOffset);
            result.AddRange(additionalItems);
            return result;
        }
    }
}
