/*
 * Synchronization options for one configuration. It holds two automatic-creation flags plus a flat
 * set of connection fields: a view or table name, a URL, client and tenant details, and a host.
 * ClientSecret is marked DataType.Password, so editor templates render it as a password input.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceSyncOptionsVM
    {
        public bool AutomaticCreation { get; set; }
        public bool ITMAutomaticCreationOrUpdatingWorkstations { get; set; }
        [Display(Name = "View or table name")]
        public string ViewOrTableName { get; set; }
        [Display(Name = "Url")]
        public string Url { get; set; }
        [Display(Name = "Client id")]
        public string ClientId { get; set; }
        [Display(Name = "Client secret")]
        [DataType(DataType.Password)]
        public string ClientSecret { get; set; }
        [Display(Name = "Tenant id")]
        public string TenantId { get; set; }
        [Display(Name = "Tenant name")]
        public string TenantName { get; set; }
        [Display(Name = "Host name or address")]
        public string HostNameOrAddress { get; set; }
    }
}
