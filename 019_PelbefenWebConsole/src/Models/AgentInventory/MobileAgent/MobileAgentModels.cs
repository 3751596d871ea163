/*
 * Turns agent-inventory DTOs for mobile devices into view models for the web console's device
 * pages and its backup grid. Most classes copy DTO fields in their constructors.
 * MobileDeviceDetailsVM gathers the device, hardware, connectivity, data-transfer, location and
 * battery models into one page model whose parts may each be null. MobileDeviceDataTransferVM
 * turns raw byte counters into short size strings. MobileDeviceBackupGridVM describes the backup
 * grid's columns and uses localized labels from MobileDeviceBackupTypeVM to show each row's
 * integer backup type.
 */
using Dates.Recurring;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.Extensions.Localization;
using NCalc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Linq;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent
{
    /// <summary>
    /// Hardware summary built from a hardware scan, a SIM scan, or both. A source that is not
    /// passed leaves its members at their defaults: zero counts and sizes, a null architecture, or
    /// an empty slot list.
    /// </summary>
    public class MobileDeviceHardware
    {
        public int CPUCores { get; set; }
        public string CPUArchitecture { get; set; }
        public long RAMBytes { get; set; }
        /// <summary>
        /// Divides by 1,000,000 rather than 1,048,576, and integer division truncates, so
        /// 3,999,999,999 bytes shows as 3999.
        /// </summary>
        public long RAMMegaBytes { get { return RAMBytes / 1000000; } }
        public long InternalStorageBytes { get; set; }
        /// <summary>
        /// Uses the same decimal, truncating conversion as RAMMegaBytes, so 512,000,000 bytes gives
        /// 512.
        /// </summary>
        public long InternalStorageMegaBytes { get { return InternalStorageBytes / 1000000; } }
        public List<MobileDeviceSIMVM> Slots { get; set; }

        public MobileDeviceHardware(MobileAgentHardwareScanDto h)
        {
            // A value the scan did not report becomes 0 rather than null, so views cannot tell a
            // missing value from a real zero.
            CPUCores = !h.CPUCores.HasValue ? 0 : h.CPUCores.Value;
            CPUArchitecture = h.CPUArchitecture;
            RAMBytes = !h.RAM.HasValue ? 0 : h.RAM.Value;
            InternalStorageBytes = !h.InternalStorage.HasValue ? 0 : h.InternalStorage.Value;
            // For a hardware-only scan the slot list is empty but never null, so views can
            // enumerate it without a check.
            Slots = new List<MobileDeviceSIMVM>();
        }

        /// <summary>
        /// SIM-only construction leaves CPU, RAM and storage at their defaults (0, and null for the
        /// architecture).
        /// </summary>
        public MobileDeviceHardware(MobileAgentHardwareSIMScanDto sim)
        {
            Slots = new List<MobileDeviceSIMVM>();

            // sim.Slots must be non-null for this loop; each DTO becomes one view model, in the
            // DTO's order.
            foreach (MobileDeviceSIMDto s in sim.Slots)
            {
                Slots.Add(new MobileDeviceSIMVM(s));
            }
        }

        /// <summary>
        /// Combines both scans by repeating the mappings of the two single-source constructors, so
        /// a change to either mapping has to be made here too.
        /// </summary>
        public MobileDeviceHardware(MobileAgentHardwareScanDto h, MobileAgentHardwareSIMScanDto sim)
        {
            CPUCores = !h.CPUCores.HasValue ? 0 : h.CPUCores.Value;
            CPUArchitecture = h.CPUArchitecture;
            RAMBytes = !h.RAM.HasValue ? 0 : h.RAM.Value;
            InternalStorageBytes = !h.InternalStorage.HasValue ? 0 : h.InternalStorage.Value;
            Slots = new List<MobileDeviceSIMVM>();

            foreach (MobileDeviceSIMDto s in sim.Slots)
            {
                Slots.Add(new MobileDeviceSIMVM(s));
            }
        }
    }

    /// <summary>
    /// Flat copy of one SIM slot as the device reported it; no field is validated or converted.
    /// </summary>
    public class MobileDeviceSIMVM
    {
        public int SlotIndex { get; set; }
        public string IMEI { get; set; }
        public string OperatorName { get; set; }
        public string Number { get; set; }
        public string CountryISO { get; set; }
        public string MCC { get; set; }
        public string MNC { get; set; }
        public string IccId { get; set; }

        public MobileDeviceSIMVM(MobileDeviceSIMDto s)
        {
            SlotIndex = s.SlotIndex;
            IMEI = s.IMEI;
            OperatorName = s.OperatorName;
            Number = s.Number;
            CountryISO = s.CountryISO;
            MCC = s.MCC;
            MNC = s.MNC;
            IccId = s.IccId;
        }
    }

    /// <summary>
    /// Identity and last-scan references of one mobile agent, copied from AgentDto.
    /// </summary>
    public class MobileDeviceVM
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Model { get; set; }
        public string? Vendor { get; set; }
        public string? OperatingSystemVersion { get; set; }
        public Guid? LastScanSoftwareId { get; set; }
        public Guid? LastScanFileId { get; set; }
        public Guid? LastScanHardwareId { get; set; }
        /// <summary>
        /// Filled from the DTO's LastScanMobileDeviceHardwareSIMId, whose name differs from this
        /// property's.
        /// </summary>
        public Guid? LastScanHardwareSIMId { get; set; }
        public Core.Person.PersonVM? UsedBy { get; set; }


        public MobileDeviceVM(AgentDto a)
        {
            Id = a.Id;
            Name = a.Name;
            Model = a.Model;
            Vendor = a.Vendor;
            OperatingSystemVersion = a.OperatingSystemVersion;
            LastScanSoftwareId = a.LastScanSoftwareId;
            LastScanFileId = a.LastScanFileId;
            LastScanHardwareId = a.LastScanHardwareId;
            LastScanHardwareSIMId = a.LastScanMobileDeviceHardwareSIMId;
            // Wraps the person only when one is present, so a device with no assigned user has a
            // null UsedBy rather than an empty person.
            UsedBy = a.UsedBy != null ? new Models.Core.Person.PersonVM(a.UsedBy) : null;
        }
    }

    /// <summary>
    /// Page model for the device details view. Each section is nullable and set independently of
    /// the others, and the counts and profile flag are plain values supplied by whoever builds the
    /// model.
    /// </summary>
    public class MobileDeviceDetailsVM
    {
        public MobileDeviceVM? Device { get; set; }
        public MobileDeviceHardware? Hardware { get; set; }
        public MobileDeviceConnectivityVM? Connectivity { get; set; }
        public MobileDeviceDataTransferVM? DataTransfer { get; set; }
        public MobileDeviceLocationDetailsVM? Location { get; set; }
        public MobileDeviceBatteryState? BatteryState { get; set; }
        public int RelatedProfilesCount { get; set; }
        public int RelatedPoliciesCount { get; set; }
        public bool AnyLocalizationProfileAssigned { get; set; }
    }

    public class MobileDeviceNotificationVM
    {
        public int NotificationType { get; set; }
        public DateTime NotificationDate { get; set; }


        public MobileDeviceNotificationVM(MobileDeviceNotificationDto n)
        {
            NotificationType = n.NotificationType;
            // ToLocalTime converts to the server's time zone. A DateTime whose Kind is Unspecified
            // is treated as UTC, and one already marked Local is returned unchanged.
            NotificationDate = n.NotificationDate.ToLocalTime();
        }
    }


    public class MobileDeviceFileVM
    {
        public string? FileName { get; set; }
        public string? Path { get; set; }
        public long? Size { get; set; }


        public MobileDeviceFileVM(MobileDeviceFileInventoryDto file)
        {
            FileName = file.FileName;
            Path = file.Path;
            Size = file.Size;
        }
    }

    /// <summary>
    /// Snapshot of the radio switches and the current Wi-Fi network, copied field by field.
    /// </summary>
    public class MobileDeviceConnectivityVM
    {
        public bool IsWiFiEnabled { get; set; }
        public bool IsMobileDataEnabled { get; set; }
        public bool IsNFCEnabled { get; set; }
        public bool IsBluetoothEnabled { get; set; }
        public bool IsLocationEnabled { get; set; }
        public string? WiFiSSID { get; set; }
        public string? WiFiBSSID { get; set; }

        public MobileDeviceConnectivityVM(MobileDeviceConnectivityDto connectivity)
        {
            IsWiFiEnabled = connectivity.IsWiFiEnabled;
            IsMobileDataEnabled = connectivity.IsMobileDataEnabled;
            IsNFCEnabled = connectivity.IsNFCEnabled;
            IsBluetoothEnabled = connectivity.IsBluetoothEnabled;
            IsLocationEnabled = connectivity.IsLocationEnabled;
            WiFiSSID = connectivity.WiFiSSID;
            WiFiBSSID = connectivity.WiFiBSSID;
        }
    }

    public class MobileDeviceDataTransferVM
    {
        /// <summary>
        /// Leaves every counter at 0, so every display property reads "0 B".
        /// </summary>
        public MobileDeviceDataTransferVM()
        {
        }

        /// <summary>
        /// Maps three aggregates (today, last week, last month) onto twelve counters: mobile and
        /// Wi-Fi, sent and received, for each period. All three arguments are dereferenced, so none
        /// may be null.
        /// </summary>
        public MobileDeviceDataTransferVM(AggregatedMobileDeviceTransferDataDto today, AggregatedMobileDeviceTransferDataDto lastWeek, AggregatedMobileDeviceTransferDataDto lastMonth)
        {
            MobileBytesSentToday = today.MobileBytesSent;
            MobileBytesReceivedToday = today.MobileBytesReceived;
            MobileBytesSentLastWeek = lastWeek.MobileBytesSent;
            MobileBytesReceivedLastWeek = lastWeek.MobileBytesReceived;
            MobileBytesSentLastMonth = lastMonth.MobileBytesSent;
            MobileBytesReceivedLastMonth = lastMonth.MobileBytesReceived;

            WiFiBytesSentToday = today.WiFiBytesSent;
            WiFiBytesReceivedToday = today.WiFiBytesReceived;
            WiFiBytesSentLastWeek = lastWeek.WiFiBytesSent;
            WiFiBytesReceivedLastWeek = lastWeek.WiFiBytesReceived;
            WiFiBytesSentLastMonth = lastMonth.WiFiBytesSent;
            WiFiBytesReceivedLastMonth = lastMonth.WiFiBytesReceived;
        }

        public long MobileBytesSentToday { get; set; }
        public long MobileBytesReceivedToday { get; set; }
        public long MobileBytesSentLastWeek { get; set; }
        public long MobileBytesReceivedLastWeek { get; set; }
        public long MobileBytesSentLastMonth { get; set; }
        public long MobileBytesReceivedLastMonth { get; set; }

        public long WiFiBytesSentToday { get; set; }
        public long WiFiBytesReceivedToday { get; set; }
        public long WiFiBytesSentLastWeek { get; set; }
        public long WiFiBytesReceivedLastWeek { get; set; }
        public long WiFiBytesSentLastMonth { get; set; }
        public long WiFiBytesReceivedLastMonth { get; set; }

        /// <summary>
        /// Display strings are computed on every read from the matching counter, so changing a
        /// counter changes its string at once.
        /// </summary>
        public string MobileBytesSentTodayDisplay { get { return BytesToDisplay(MobileBytesSentToday); } }
        public string MobileBytesReceivedTodayDisplay { get { return BytesToDisplay(MobileBytesReceivedToday); } }
        public string MobileBytesSentLastWeekDisplay { get { return BytesToDisplay(MobileBytesSentLastWeek); } }
        public string MobileBytesReceivedLastWeekDisplay { get { return BytesToDisplay(MobileBytesReceivedLastWeek); } }
        public string MobileBytesSentLastMonthDisplay { get { return BytesToDisplay(MobileBytesSentLastMonth); } }
        public string MobileBytesReceivedLastMonthDisplay { get { return BytesToDisplay(MobileBytesReceivedLastMonth); } }

        public string WiFiBytesSentTodayDisplay { get { return BytesToDisplay(WiFiBytesSentToday); } }
        public string WiFiBytesReceivedTodayDisplay { get { return BytesToDisplay(WiFiBytesReceivedToday); } }
        public string WiFiBytesSentLastWeekDisplay { get { return BytesToDisplay(WiFiBytesSentLastWeek); } }
        public string WiFiBytesReceivedLastWeekDisplay { get { return BytesToDisplay(WiFiBytesReceivedLastWeek); } }
        public string WiFiBytesSentLastMonthDisplay { get { return BytesToDisplay(WiFiBytesSentLastMonth); } }
        public string WiFiBytesReceivedLastMonthDisplay { get { return BytesToDisplay(WiFiBytesReceivedLastMonth); } }

        /// <summary>
        /// Picks the largest binary unit the value reaches: 2^40 for Tb, 2^30 for Gb, 2^20 for Mb,
        /// 2^10 for Kb. Tb and Gb keep up to two decimals through DoFormat, while Mb and Kb use
        /// integer division and drop the fraction. So 1,610,612,736 bytes gives "1.50 Gb",
        /// 5,000,000 bytes gives "4 Mb" and 1,023 gives "1023 B". Zero and negative values fall
        /// through to bytes.
        /// </summary>
        private string BytesToDisplay(long bytes)
        {
            if (bytes >= 1099511627776) return DoFormat((double)bytes / 1099511627776) + " Tb";
            else if (bytes >= 1073741824) return DoFormat((double)bytes / 1073741824) + " Gb";
            else if (bytes >= 1048576) return $"{bytes / 1048576} Mb";
            else if (bytes >= 1024) return $"{bytes / 1024} Kb";
            else return $"{bytes} B";
        }

        /// <summary>
        /// Formats with two decimals in the current culture and drops them when both are zero: 1.5
        /// gives "1.50", while 3.0 gives "3.00" and then "3".
        /// </summary>
        private static string DoFormat(double n)
        {
            string str = string.Format("{0:0.00}", n);
            // The "00" test looks only at the last two characters, so it works with either a dot
            // or a comma as the decimal separator.
            return str.EndsWith("00") ? ((int)n).ToString() : str;
        }
    }

    /// <summary>
    /// A single location fix; CreatedDate is copied without the local-time conversion that
    /// notifications get.
    /// </summary>
    public class MobileDeviceLocationVM
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string City { get; set; }
        public DateTime CreatedDate { get; set; }

        public MobileDeviceLocationVM(MobileDeviceLocationDto location)
        {
            Latitude = location.Latitude;
            Longitude = location.Longitude;
            City = location.City;
            CreatedDate = location.CreatedDate;
        }
    }

    /// <summary>
    /// Battery reading copied from the DTO; level, health and temperature keep the DTO's integer
    /// units.
    /// </summary>
    public class MobileDeviceBatteryState
    {
        public int CurrentLevel { get; set; }
        public int Health { get; set; }
        public bool IsCharging { get; set; }
        public int Temperature { get; set; }
        public DateTime StateDate { get; set; }

        public MobileDeviceBatteryState(MobileDeviceBatteryStateDto battery)
        {
            CurrentLevel = battery.CurrentLevel;
            Health = battery.Health;
            IsCharging = battery.IsCharging;
            Temperature = battery.Temperature;
            StateDate = battery.StateDate;
        }
    }

    /// <summary>
    /// Location section of the details page, which keeps "no location" apart from "no localization
    /// profile assigned".
    /// </summary>
    public class MobileDeviceLocationDetailsVM
    {
        public MobileDeviceLocationVM? Location { get; set; }
        public bool AnyLocalizationProfileAssigned { get; set; }
        public bool IsInPrivateMode { get; set; }

        public MobileDeviceLocationDetailsVM()
        {
        }

        /// <summary>
        /// For the case with no location to show: Location stays null and IsInPrivateMode stays
        /// false.
        /// </summary>
        public MobileDeviceLocationDetailsVM(bool anyLocalizationProfileAssigned)
        {
            AnyLocalizationProfileAssigned = anyLocalizationProfileAssigned;
        }

        /// <summary>
        /// Full form; nothing here checks location, so a null value is stored as given.
        /// </summary>
        public MobileDeviceLocationDetailsVM(MobileDeviceLocationVM location, bool anyLocalizationProfileAssigned, bool isInPrivateMode)
        {
            Location = location;
            AnyLocalizationProfileAssigned = anyLocalizationProfileAssigned;
            IsInPrivateMode = isInPrivateMode;
        }
    }

    /// <summary>
    /// One row of the backup grid; the Display attributes supply the labels that the framework's
    /// display helpers use.
    /// </summary>
    public class MobileDeviceBackupVM
    {
        public Guid Id { get; set; }
        [Display(Name = "Backup type")]
        public int BackupType { get; set; }
        [Display(Name = "Backup date")]
        public DateTime BackupDate { get; set; }
        public Guid AgentId { get; set; }
        public Guid FileId { get; set; }
        [Display(Name = "File")]
        public string? FileName { get; set; }
        [Display(Name = "Agent name")]
        public string? AgentName { get; set; }
        /// <summary>
        /// Gives the timestamp, a space, then the file name, with the hour on a 24-hour clock
        /// ("HH"). With no file name the string ends in a trailing space.
        /// </summary>
        public string? DisplayName
        {
            get
            {
                string date = BackupDate.ToString("yyyy-MM-dd HH:mm:ss");
                return $"{date} {FileName}";
            }
        }

        public MobileDeviceBackupVM()
        {
        }

        public MobileDeviceBackupVM(MobileDeviceBackupDto dto)
        {
            Id = dto.Id;
            BackupType = dto.BackupType;
            BackupDate = dto.BackupDate;
            AgentId = dto.AgentId;
            FileId = dto.FileId;
            FileName = dto.FileName;
            AgentName = dto.AgentName;
        }
    }

    /// <summary>
    /// Person picker tied to a set of mobile agents. AgentIds carries those agents, and the base
    /// class receives the view to render.
    /// </summary>
    public class SelectMobileAgentChildPersonVM : Core.Person.SelectPersonVM
    {
        public List<Guid>? AgentIds { get; set; }

        public SelectMobileAgentChildPersonVM() : base("MobileAgents/SelectMobileAgentChildPersonView")
        {
        }
    }

    /// <summary>
    /// Grid description for mobile-device backups; unless a key is passed, the grid key given to
    /// the base is "GridMobileDeviceBackup".
    /// </summary>
    public class MobileDeviceBackupGridVM : GridReportVM<MobileDeviceBackupVM>
    {
        public SelectList AvalaibleTypes { get; set; }

        /// <summary>
        /// This constructor leaves AvalaibleTypes null, and the foreign column built in GetColumns
        /// reads that property.
        /// </summary>
        public MobileDeviceBackupGridVM() : base("GridMobileDeviceBackup")
        {
        }

        /// <summary>
        /// Builds the type lookup in the order SMS, Contacts, CallLog, pairing each enum value cast
        /// to int with its localized label, so the foreign column can show a label for a row's
        /// integer BackupType.
        /// </summary>
        public MobileDeviceBackupGridVM(IStringLocalizer<SharedResource> localizer) : base("GridMobileDeviceBackup")
        {
            List<MobileDeviceBackupTypeVM> types = new List<MobileDeviceBackupTypeVM>();
            types.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.SMS, localizer));
            types.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.Contacts, localizer));
            types.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.CallLog, localizer));
            AvalaibleTypes = new SelectList(types.Select(x => new { Id = (int)x.Id, DisplayName = x.DisplayName }), "Id", "DisplayName", null);
        }

        /// <summary>
        /// Builds the same lookup as the localized constructor but under a caller-chosen grid key,
        /// so one model class can back more than one grid.
        /// </summary>
        public MobileDeviceBackupGridVM(string key, IStringLocalizer<SharedResource> localizer) : base(key)
        {
            List<MobileDeviceBackupTypeVM> types = new List<MobileDeviceBackupTypeVM>();
            types.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.SMS, localizer));
            types.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.Contacts, localizer));
            types.Add(new MobileDeviceBackupTypeVM(MobileDeviceBackupType.CallLog, localizer));
            AvalaibleTypes = new SelectList(types.Select(x => new { Id = (int)x.Id, DisplayName = x.DisplayName }), "Id", "DisplayName", null);
        }

        /// <summary>
        /// A new source object is created on each read of this property.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "MobileDeviceBackups");

        /// <summary>
        /// Columns are yielded lazily in display order. The file column has sorting and filtering
        /// turned off and is drawn by its own template.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridForeignColumn("BackupType", AvalaibleTypes).Template("MobileDeviceBackupTypeTemplate");
            yield return new GridDataColumn("BackupDate").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("AgentName");
            yield return new GridDataColumn("FileName").Sortable(false).Filterable(false).Template("MobileDeviceBackupFileTemplate");
        }
    }
}
