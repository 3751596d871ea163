/*
 * Supports picking a data source type. SelectDataSourceTypeVM fills a modal with one
 * DataSourceTypeVM per offered SyncDataSourceType and passes its localizer to each entry. Each
 * entry turns its Id into a display name only when DisplayName is read, so the lookup uses the
 * culture current at that moment. The parameterless constructors leave SourceTypes, or an entry's
 * localizer, null, and DisplayName then returns its fallback text.
 */
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class SelectDataSourceTypeVM : ModalContentVM
    {
        public List<DataSourceTypeVM> SourceTypes { get; set; }

        [Display(Name = "Source type")]
        [Required(ErrorMessage = "Source type is required!")]
        public int? SelectedSourceTypeId { get; set; }
        public SelectDataSourceTypeVM() : base("DataSourceSynchronizationConfig/SelectSourceType") { }

        public SelectDataSourceTypeVM(IStringLocalizer localizer) : base("DataSourceSynchronizationConfig/SelectSourceType")
        {
            // Ten types are offered, in this order. Each value listed here needs a matching case
            // in DisplayName; otherwise the default case gives an empty name.
            SourceTypes = new()
            {
                new DataSourceTypeVM(SyncDataSourceType.Agent, localizer),
                new DataSourceTypeVM(SyncDataSourceType.DirectoryService, localizer),
                new DataSourceTypeVM(SyncDataSourceType.Network, localizer),
                new DataSourceTypeVM(SyncDataSourceType.DatabaseAssets, localizer),
                new DataSourceTypeVM(SyncDataSourceType.Knox, localizer),
                new DataSourceTypeVM(SyncDataSourceType.ProgetMdm, localizer),
                new DataSourceTypeVM(SyncDataSourceType.Virtualization, localizer),
                new DataSourceTypeVM(SyncDataSourceType.Kaseya, localizer),
                new DataSourceTypeVM(SyncDataSourceType.MicrosoftEndpointManager, localizer),
                new DataSourceTypeVM(SyncDataSourceType.DatabaseChecksums, localizer),
            };
        }
    }

    public class DataSourceTypeVM
    {
        public SyncDataSourceType Id { get; set; }

        /// <summary>
        /// Null after the parameterless constructor or the localizer-only one. DisplayName checks
        /// it with ?. before every use.
        /// </summary>
        private IStringLocalizer localizer;

        public DataSourceTypeVM() { }

        /// <summary>
        /// Leaves Id at the enum's default value.
        /// </summary>
        public DataSourceTypeVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        public DataSourceTypeVM(SyncDataSourceType id, IStringLocalizer localizer)
        {
            this.Id = id;
            this.localizer = localizer;
        }

        /// <summary>
        /// Reads the localizer on every access. With a localizer, the result is the localized value
        /// of the key, which IStringLocalizer returns as the key itself when no translation exists.
        /// Without one, ?. yields null and ?? applies the fallback. The fallback is empty for most
        /// types, but ProgetMdm and MicrosoftEndpointManager fall back to their key text. For
        /// example, Id Knox with no localizer gives "". Keys differ from enum names:
        /// DatabaseChecksums uses "Database [Agents]".
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (Id)
                {
                    case SyncDataSourceType.Agent: return localizer?["Agent"].Value ?? "";
                    case SyncDataSourceType.DirectoryService: return localizer?["Directory Service"].Value ?? "";
                    case SyncDataSourceType.Network: return localizer?["Network"].Value ?? "";
                    case SyncDataSourceType.Knox: return localizer?["Samsung Knox"].Value ?? "";
                    case SyncDataSourceType.ProgetMdm: return localizer?["Proget MDM"].Value ?? "Proget MDM";
                    case SyncDataSourceType.DatabaseAssets: return localizer?["Database [Assets]"].Value ?? "";
                    case SyncDataSourceType.Virtualization: return localizer?["Virtualization"].Value ?? "";
                    case SyncDataSourceType.Kaseya: return localizer?["Kaseya"].Value ?? "";
                    case SyncDataSourceType.DatabaseChecksums: return localizer?["Database [Agents]"].Value ?? "";
                    case SyncDataSourceType.MicrosoftEndpointManager: return localizer?["Microsoft Intune"].Value ?? "Microsoft Intune";
                    // Reached by any value that has no case above.
                    default: return "";
                }
            }
        }
    }
}
