/*
 * View model for a single agent. It holds identity, activity timestamps, type, hardware
 * identifiers, network and user details, plus optional links to an organizational structure and an
 * asset. Read-only computed properties turn the stored dates and the type into display strings and
 * derive an online flag from the last-seen time.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentVM
    {
        public Guid Id { get; set; }
        public bool IsActive { get; set; }
        [Display(Name = "Created")] public DateTime CreatedDate { get; set; }
        [Display(Name = "Last Seen")] public DateTime LastSeenDate { get; set; }
        public AgentTypeVM AgentType { get; set; }
        public Guid AgentTypeId { get; set; }

        [Display(Name = "Network Name")] public string NetworkName { get; set; }

        [Display(Name = "Service Tag")] public string ServiceTag { get; set; }
        [Display(Name = "Motherboard Serial Number")] public string MotherBoardSerialNumber { get; set; }
        [Display(Name = "Hdd Serial Number")] public string HddSerialNumber { get; set; }

        [Display(Name = "Installation Id")] public string InstallationId { get; set; }

        [Display(Name = "IP Address")] public string LastIP { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Pelbefen.Web.Console.Models.Core.OrganizationalStructure.OrganizationalStructureVM? OrganizationalStructure { get; set; }

        public Guid? AssetId { get; set; }
        public Pelbefen.Web.Console.Models.CMDB.Asset.AssetVM? Asset { get; set; }

        [Display(Name = "Logged user")] public string LoggedUser { get; set; }

        [Display(Name = "Last logged user")] public string LastLoggedUserLogin { get; set; }

        [Display(Name = "TeamViewer Id")] public string TeamViewerId { get; set; }


        // non-DB display properties
        [Display(Name = "Created")]
        public string CreatedDateDisplay => CreatedDate.ToString("dd/MM/yyyy");

        /// <summary>
        /// Like CreatedDateDisplay, this custom format gives a two-digit day, a two-digit month and
        /// a four-digit year. The '/' is replaced by the current culture's date separator, so the
        /// text can vary with server culture.
        /// </summary>
        [Display(Name = "Last Seen")]
        public string LastSeenDateDisplay => LastSeenDate.ToString("dd/MM/yyyy");

        /// <summary>
        /// Falls back to "--" when AgentType is null. A null Name on a loaded type gives the same
        /// fallback.
        /// </summary>
        [Display(Name = "Agent type")]
        public string AgentTypeName => AgentType?.Name ?? "--";
        /// <summary>
        /// Compares against local DateTime.Now. An agent last seen 90 seconds ago counts as online,
        /// while 120 seconds or more gives false. A LastSeenDate in the future produces a negative
        /// span and also counts as online.
        /// </summary>
        public bool IsOnline => (DateTime.Now - LastSeenDate).TotalSeconds < 120;

        [Display(Name = "Agent Version")]
        public string AgentVersion { get; set; }

        [Display(Name = "Name")] public string Name { get; set; }

        [Display(Name = "Model")] public string Model { get; set; }

        [Display(Name = "Vendor")] public string Vendor { get; set; }

        [Display(Name = "OS Version")] public string OperatingSystemVersion { get; set; }

        [Display(Name = "Warranty date")] public DateTime? WarrantyExpired { get; set; }

        public int? ITMAgentId { get; set; }

    }
}
