/*
 * Groups filter key strings into nested classes for issue work logs, issues, assets and agents.
 * Every value is a const string beginning with "HorizonFilter.", so callers can compare or switch
 * on them directly. Values are not unique across groups: the same string can appear under two
 * nested classes, so a key by itself does not tell which group it came from. Because these are
 * const, their values are copied into each caller at compile time, and changing one means
 * rebuilding those callers.
 */
namespace Pelbefen.Shared.DataFilters
{
	/// <summary>
	/// Default filtering keywords used all over throughout the application
	/// </summary>
	public class HorizonFilter
	{
		/// <summary>
		/// Keys for work-log filters; of these values only Description also appears in another
		/// group, Issue.
		/// </summary>
		public class IssueWorkLog
		{
			public const string CreatedAt = "HorizonFilter.CreatedAt";
			public const string WorkDate = "HorizonFilter.WorkDate";
			public const string WorkStop = "HorizonFilter.WorkStop";
			public const string WorkTime = "HorizonFilter.WorkTime";

            public const string WorkTimeToBilling = "HorizonFilter.WorkTimeToBilling";

			/// <summary>
			/// The constant is named Person, but its value ends in PersonId; consumers match on the
			/// value, not on the name.
			/// </summary>
			public const string Person = "HorizonFilter.PersonId";
			public const string IssueWorkLogTypes = "HorizonFilter.IssueWorkLogTypes";
			/// <summary>
			/// This is the same string as Issue.Description, so a switch listing both constants
			/// would not compile because of duplicate case labels.
			/// </summary>
			public const string Description = "HorizonFilter.Description";

        }

		/// <summary>
		/// Keys for issue filters, the largest group. Within it every value is distinct, but
		/// Description and CreatedDate repeat values from IssueWorkLog and Agent.
		/// </summary>
		public class Issue
		{
			public const string Description = "HorizonFilter.Description";
			public const string Number = "HorizonFilter.Number";
			public const string Subject = "HorizonFilter.Subject";
			public const string IssueTypeId = "HorizonFilter.IssueTypeId";
			public const string IssueCategoryId = "HorizonFilter.IssueCategoryId";
			public const string IssueUrgencyId = "HorizonFilter.IssueUrgencyId";
			public const string IssueImpactId = "HorizonFilter.IssueImpactId";
			public const string IssueStatusId = "HorizonFilter.IssueStatusId";
			public const string IssuePriorityId = "HorizonFilter.IssuePriorityId";

			/// <summary>
			/// Shares its value with Agent.CreatedDate. CreatedDate, ClosedDate, DueDate and
			/// DueDateSLA each have a separate DaysCount key, and DueDate and DueDateSLA also have
			/// an Overdue key, each a distinct string.
			/// </summary>
			public const string CreatedDate = "HorizonFilter.CreatedDate";
			public const string CreatedDateDaysCount = "HorizonFilter.CreatedDateDaysCount";
			public const string ClosedDate = "HorizonFilter.ClosedDate";
			public const string ClosedDateDaysCount = "HorizonFilter.ClosedDateDaysCount";
			public const string DueDate = "HorizonFilter.DueDate";
			public const string DueDateDaysCount = "HorizonFilter.DueDateDaysCount";
			public const string DueDateOverdue = "HorizonFilter.DueDateOverdue";
			public const string DueDateSLA = "HorizonFilter.DueDateSLA";
			public const string DueDateSLADaysCount = "HorizonFilter.DueDateSLADaysCount";
			public const string DueDateSLAOverdue = "HorizonFilter.DueDateSLAOverdue";
			public const string ReporterId = "HorizonFilter.ReporterId";
            public const string ReporterOrganizationId = "HorizonFilter.ReporterOrganizationId";
			public const string AuthorId = "HorizonFilter.AuthorId";
			public const string AuthorEmail = "HorizonFilter.AuthorEmail";
			public const string ServiceRecipientId = "HorizonFilter.ServiceRecipientId";

			/// <summary>
			/// CostCenters differs from Asset.CostCenter only by its final letter, so the two keys
			/// never match each other.
			/// </summary>
			public const string CostCenters = "HorizonFilter.CostCenters";
			public const string AssigneePersons = "HorizonFilter.AssigneePersons";
            public const string Observers = "HorizonFilter.Observers";
			public const string MyIssue = "HorizonFilter.MyIssue";
			public const string IssueOfMySubordinates = "HorizonFilter.IssueOfMySubordinates";
			public const string IssueOfMyDirectSubordinates = "HorizonFilter.IssueOfMyDirectSubordinates";

			//Response Time Filters
			public const string ResolutionTime = "HorizonFilter.ResolutionTime";
			public const string ResponseTime = "HorizonFilter.ResponseTime";

			/// <summary>
			/// ResolutionTime and ResponseTime each come as three keys, plain, Minutes and
			/// Percentage, all distinct strings.
			/// </summary>
			public const string ResolutionTimeMinutes = "HorizonFilter.ResolutionTimeMinutes";
			public const string ResponseTimeMinutes = "HorizonFilter.ResponseTimeMinutes";

			public const string ResolutionTimePercentage = "HorizonFilter.ResolutionTimePercentage";
			public const string ResponseTimePercentage = "HorizonFilter.ResponseTimePercentage";

			public const string AssigneeGroupId = "HorizonFilter.AssigneeGroupId";
			/// <summary>
			/// The AssigneeGroupIdInHistory string begins with the whole AssigneeGroupId string, so
			/// a StartsWith test on AssigneeGroupId also matches it; the same holds for each
			/// DaysCount key and its base key.
			/// </summary>
			public const string AssigneeGroupIdInHistory = "HorizonFilter.AssigneeGroupIdInHistory";

			public const string ResumedInHistory = "HorizonFilter.ResumedInHistory";

			/// <summary>
			/// IssueWorkLogCreatedDate is an issue-level key, distinct from IssueWorkLog.CreatedAt,
			/// whose value is "HorizonFilter.CreatedAt".
			/// </summary>
			public const string IssueWorkLogCreatedDate = "HorizonFilter.IssueWorkLogCreatedDate";
			public const string IssueWorkLogCreatedDateDaysCount = "HorizonFilter.IssueWorkLogCreatedDateDaysCount";

			public const string CommunicationChannelId = "HorizonFilter.CommunicationChannelId";
			public const string IsQuestionnaireFill = "HorizonFilter.IsQuestionnaireFill";

            public const string Tags = "HorizonFilter.Tags";

            public const string ConfigurationItems = "HorizonFilter.ConfigurationItems";

			public const string ObserverGroupId = "HorizonFilter.ObserverGroupId";

			public const string JiraTransferredById = "HorizonFilter.JiraTransferredById";
			public const string JiraIssueStatusId = "HorizonFilter.JiraIssueStatusId";
			public const string JiraIssuePriorityId = "HorizonFilter.JiraIssuePriorityId";

			public const string AssigneeManagerId = "HorizonFilter.AssigneeManagerId";
			public const string AssigneeJobTitle = "HorizonFilter.AssigneeJobTitle";

			/// <summary>
			/// The constant is named Subcontractor, but its value ends in SubcontractorId.
			/// </summary>
			public const string Subcontractor = "HorizonFilter.SubcontractorId";
            
        }

		/// <summary>
		/// Keys for asset filters. LastSeenDate shares its value with Agent.LastSeenDate; the other
		/// values here appear in no other group.
		/// </summary>
		public class Asset
		{
			public const string Department = "HorizonFilter.Department";
			public const string CostCenter = "HorizonFilter.CostCenter";
			public const string Location = "HorizonFilter.Location";
			public const string DNSName = "HorizonFilter.DNSName";
			public const string Distributor = "HorizonFilter.Distributor";
			public const string PhoneNumber = "HorizonFilter.PhoneNumber";
			public const string SupportDate = "HorizonFilter.SupportDate";
			public const string OrganizationName = "HorizonFilter.OrganizationName";
			public const string LastSeenDate = "HorizonFilter.LastSeenDate";
			public const string LoanEndDate = "HorizonFilter.LoanEndDate";
        }

		/// <summary>
		/// Keys for agent filters. CreatedDate repeats Issue.CreatedDate and LastSeenDate repeats
		/// Asset.LastSeenDate, so a dictionary keyed by these values across groups would throw on
		/// adding the second entry.
		/// </summary>
		public class Agent
		{
			public const string AgentVersion = "HorizonFilter.AgentVersion";
			/// <summary>
			/// The value is the bare "HorizonFilter.Name", distinct from Asset.OrganizationName.
			/// </summary>
			public const string Name = "HorizonFilter.Name";
			public const string Model = "HorizonFilter.Model";
			public const string Vendor = "HorizonFilter.Vendor";
			/// <summary>
			/// Same string as Issue.CreatedDate.
			/// </summary>
			public const string CreatedDate = "HorizonFilter.CreatedDate";
			/// <summary>
			/// Same string as Asset.LastSeenDate.
			/// </summary>
			public const string LastSeenDate = "HorizonFilter.LastSeenDate";
			public const string LastRebootTime = "HorizonFilter.LastRebootTime";
			public const string FirstCheckInTime = "HorizonFilter.FirstCheckInTime";
			public const string LastCheckInTime = "HorizonFilter.LastCheckInTime";
			public const string OperatingSystemVersion = "HorizonFilter.OperatingSystemVersion";
			public const string OperatingSystem = "HorizonFilter.OperatingSystem";
			public const string OperatingSystemBuildVersion = "HorizonFilter.OperatingSystemBuildVersion";
			public const string NetworkName = "HorizonFilter.NetworkName";
			public const string ServiceTag = "HorizonFilter.ServiceTag";
			public const string MotherBoardManufacturer = "HorizonFilter.MotherBoardManufacturer";
			public const string MotherBoardModel = "HorizonFilter.MotherBoardModel";
			public const string MotherBoardVersion = "HorizonFilter.MotherBoardVersion";
			public const string MotherBoardSerialNumber = "HorizonFilter.MotherBoardSerialNumber";
			public const string CpuModel = "HorizonFilter.CpuModel";
			public const string HddSerialNumber = "HorizonFilter.HddSerialNumber";
			public const string HddType = "HorizonFilter.HddType";
			public const string MemorySizeInMegabytes = "HorizonFilter.MemorySizeInMegabytes";
			public const string MemoryMaxSize = "HorizonFilter.MemoryMaxSize";
			public const string MemorySlotsNumber = "HorizonFilter.MemorySlotsNumber";
			public const string InstallationId = "HorizonFilter.InstallationId";
			public const string LastIP = "HorizonFilter.LastIP";
			public const string ConnectionGatewayIP = "HorizonFilter.ConnectionGatewayIP";
			/// <summary>
			/// DNSServer1 and DNSServer2 are separate keys, and neither matches Asset.DNSName.
			/// </summary>
			public const string DNSServer1 = "HorizonFilter.DNSServer1";
			public const string DNSServer2 = "HorizonFilter.DNSServer2";
			public const string DHCPServer = "HorizonFilter.DHCPServer";
			public const string MacAddress = "HorizonFilter.MacAddress";
			public const string IMEINo = "HorizonFilter.IMEINo";
			/// <summary>
			/// Serial numbers have separate keys for the motherboard, the HDD and the chassis, plus
			/// this plain SerialNo key.
			/// </summary>
			public const string SerialNo = "HorizonFilter.SerialNo";
			public const string SecureAndroidId = "HorizonFilter.SecureAndroidId";
			public const string FCMToken = "HorizonFilter.FCMToken";
			public const string LoggedUser = "HorizonFilter.LoggedUser";
			public const string LastLoggedUserLogin = "HorizonFilter.LastLoggedUserLogin";
			/// <summary>
			/// LastLoggedPersonId differs from IssueWorkLog.Person, whose value is
			/// "HorizonFilter.PersonId".
			/// </summary>
			public const string LastLoggedPersonId = "HorizonFilter.LastLoggedPersonId";
			public const string TeamViewerId = "HorizonFilter.TeamViewerId";
			public const string DomainControllerName = "HorizonFilter.DomainControllerName";
			public const string DomainControllerId = "HorizonFilter.DomainControllerId";
			public const string MobileDeviceActivationType = "HorizonFilter.MobileDeviceActivationType";
			public const string RemovedDate = "HorizonFilter.RemovedDate";
			public const string LiquidatedDate = "HorizonFilter.LiquidatedDate";
			public const string LiquidatedById = "HorizonFilter.LiquidatedById";
			public const string WarrantyExpired = "HorizonFilter.WarrantyExpired";
			public const string OrganizationalStructureId = "HorizonFilter.OrganizationalStructureId";
			public const string UsedById = "HorizonFilter.UsedById";
			public const string IsInPrivateMode = "HorizonFilter.IsInPrivateMode";
			public const string ExternalKey = "HorizonFilter.ExternalKey";
			public const string ChassisType = "HorizonFilter.ChassisType";
            public const string ChassisSerialNumber = "HorizonFilter.ChassisSerialNumber";


        }
	}
}
