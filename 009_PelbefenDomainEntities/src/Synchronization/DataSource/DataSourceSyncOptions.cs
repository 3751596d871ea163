/*
 * Carries two switches and string connection settings (view or table name, URL, client, tenant and
 * host); nothing here validates or combines them.
 */
namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceSyncOptions
    {
        public bool AutomaticCreation { get; set; }
        public bool ITMAutomaticCreationOrUpdatingWorkstations { get; set; }
        public string ViewOrTableName { get; set; }
        public string Url { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TenantId { get; set; }
        public string TenantName { get; set; }
        public string HostNameOrAddress { get; set; }
    }
}
