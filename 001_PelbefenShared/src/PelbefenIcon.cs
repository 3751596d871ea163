/*
 * Supplies icon CSS class names, grouped into nested static classes by area, so callers write
 * paths like PelbefenIcon.Issue.Status. Every member is a get-only static property returning a
 * string literal, so no caller can change an icon at run time. Because they are not const, they
 * cannot be used in attribute arguments. Most values name only an icon class with the fa- prefix.
 * A few, such as Issue.Jira, Settings.SNMP and Settings.Windows, also carry a style class, and
 * several members in different groups share one value.
 */
namespace Pelbefen.Shared
{
    public class PelbefenIcon
    {
        /// <summary>
        /// Icons for asset views; Assets uses the same fa-shapes value as Navigation.AssetTypes, so
        /// the two look alike until one is edited.
        /// </summary>
        public static class Asset
        {
            public static string Assets        { get { return "fa-shapes"; } }
            /// <summary>
            /// SerialNumber and ScanBarcode use different barcode icons, fa-barcode and
            /// fa-barcode-read.
            /// </summary>
            public static string SerialNumber  { get { return "fa-barcode"; } }
            public static string ScanBarcode   { get { return "fa-barcode-read"; } }
            /// <summary>
            /// Nested class, reached as PelbefenIcon.Asset.Warehouse.
            /// </summary>
            public static class Warehouse
            {
                public static string WarehouseModule { get { return "fa-warehouse"; } }
                /// <summary>
                /// Product shares fa-box-open with Navigation.Inventory; changing one does not
                /// change the other.
                /// </summary>
                public static string Product { get { return "fa-box-open"; } }
            }
        }

        /// <summary>
        /// Icons for issue fields, dates, people, workflow steps and approval states.
        /// </summary>
        public static class Issue
        {
            public static string Subject { get { return "fa-book-open-cover"; } }
            /// <summary>
            /// Comment and InternalComment use different icons, a speech bubble and a sticky note,
            /// so the two kinds stay visually apart.
            /// </summary>
            public static string Comment { get { return "fa-comment-alt"; } }
            public static string InternalComment { get { return "fa-note-sticky"; } }
            /// <summary>
            /// Status, Type, Category, Priority, Impact and Urgency each have their own icon; none
            /// of the six repeats another.
            /// </summary>
            public static string Status { get { return "fa-flag-pennant"; } }
            public static string Type { get { return "fa-list-ol"; } }
            public static string Category { get { return "fa-folder" ; } }
            public static string Priority { get { return "fa-arrow-up-small-big"; } }
            public static string Impact { get { return "fa-hammer-crash"; } }
            public static string Urgency { get { return "fa-circle-exclamation"; } }
            public static string Tags { get { return "fa-tags"; } }
            /// <summary>
            /// The four date icons are distinct calendar variants: plus for created, clock for due,
            /// minus for suspended and check for closed.
            /// </summary>
            public static string CreatedDate { get { return "fa-calendar-circle-plus"; } }
            public static string DueDate { get { return "fa-calendar-clock"; } }
            public static string SuspendedToDate { get { return "fa-calendar-circle-minus"; } }
            public static string ClosedDate { get { return "fa-calendar-check"; } }
            public static string ChangeNumber { get { return "fa-hashtag"; } }
            public static string CommunicationChannel { get { return "fa-tower-broadcast"; } }
            /// <summary>
            /// Holds two space-separated classes, fa-brands and fa-jira, so the string must be
            /// applied whole, not treated as one class name.
            /// </summary>
            public static string Jira { get { return "fa-brands fa-jira"; } }
            public static string Observer { get { return "fa-telescope"; } }
            /// <summary>
            /// Assignee shares fa-user-headset with UserManagement.ServiceDeskAgent.
            /// </summary>
            public static string Assignee { get { return "fa-user-headset"; } }
            /// <summary>
            /// Reporter and Author both return fa-user, as does UserManagement.User, so these three
            /// look the same.
            /// </summary>
            public static string Reporter { get { return "fa-user"; } }
            public static string Author { get { return "fa-user"; } }
            /// <summary>
            /// ResponseTime and ResolutionTime share fa-stopwatch; showing them differently means
            /// changing one value.
            /// </summary>
            public static string ResponseTime { get { return "fa-stopwatch"; } }
            public static string ResolutionTime { get { return "fa-stopwatch"; } }

            /// <summary>
            /// Assign differs from Assignee: it uses an add-user icon rather than the headset.
            /// </summary>
            public static string Assign { get { return "fa-user-circle-plus"; } }

            /// <summary>
            /// Workflow icons cover stage, action, form and approval; the approval state icons that
            /// follow each use one symbol: ban, check, times and hourglass.
            /// </summary>
            public static string WorkflowStage { get { return "fa-flag-swallowtail"; } }
            public static string WorkflowAction { get { return "fa-play"; } }
            public static string WorkflowForm { get { return "fa-file-spreadsheet"; } }
            public static string WorkflowApproval { get { return "fa-tasks"; } }
            /// <summary>
            /// ApprovalItems shares fa-list with Common.List and ServiceDesk.IssueList.
            /// </summary>
            public static string ApprovalItems { get { return "fa-list"; } }
            public static string ApprovalCanceled { get { return "fa-ban"; } }
            public static string ApprovalAccepted { get { return "fa-check"; } }
            public static string ApprovalRejected { get { return "fa-times"; } }
            public static string ApprovalWaiting { get { return "fa-hourglass"; } }
        }

        public static class CMDB
        {
            public static string CIRelations { get { return "fa-circle-nodes"; } }
        }

        /// <summary>
        /// Service desk module icons; IssueList repeats the fa-list value of Common.List.
        /// </summary>
        public static class ServiceDesk
        {
            public static string IssueChecklistItemTemplate { get { return "fa-clipboard-list-check"; } } 
            public static string IssueList                  { get { return "fa-list"; } } 
            public static string KnowledgeBase              { get { return "fa-lightbulb-on"; } }
            public static string Reservations               { get { return "fa-calendar-alt"; } }
        }

        /// <summary>
        /// Documents here and Navigation.Documents both return fa-file-alt as separate properties.
        /// </summary>
        public static class DocumentManagement
        {
            public static string Documents                  { get { return "fa-file-alt"; } }
        }

        /// <summary>
        /// Icons for generic actions such as add, edit, delete, move, copy, save and cancel, plus
        /// yes and no states.
        /// </summary>
        public static class Common
        {
            public static string List { get { return "fa-list"; } }
            public static string Add { get { return "fa-plus"; } }
            public static string Edit { get { return "fa-pencil"; } }
            public static string Delete { get { return "fa-trash-alt"; } }
            public static string MoveUp { get { return "fa-arrow-up"; } }
            public static string MoveDown { get { return "fa-arrow-down"; } }
            public static string DeleteList { get { return "fa-trash-list"; } }
            public static string Details { get { return "fa-eye"; } }
            public static string Search { get { return "fa-search"; } }
            public static string Autocomplete { get { return "fa-wand-magic-sparkles"; } }
            /// <summary>
            /// Placeholders shares fa-book with Navigation.PersonAbsences.
            /// </summary>
            public static string Placeholders { get { return "fa-book"; } }
            /// <summary>
            /// CopyFromDefinition uses an arrow-to-line icon, distinct from Copy.
            /// </summary>
            public static string CopyFromDefinition { get { return "fa-arrow-left-to-line"; } }
            public static string Copy { get { return "fa-copy"; } }
            public static string Save { get { return "fa-save"; } }
            /// <summary>
            /// Cancel and RemoveAssignment both return fa-x.
            /// </summary>
            public static string Cancel { get { return "fa-x"; } }
            public static string RemoveAssignment { get { return "fa-x"; } }
            public static string Rules { get { return "fa-bolt"; } }
            public static string MoreOptions { get { return "fa-ellipsis-stroke-vertical"; } }
            /// <summary>
            /// Protocols shares fa-file-invoice with UserManagement.TaxIdentificationNumber.
            /// </summary>
            public static string Protocols { get { return "fa-file-invoice"; } }
            public static string Dashboard { get { return "fa-objects-column"; } }
            public static string UIViewDefinitionGird { get { return "fa-table"; } }
            public static string Reports { get { return "fa-chart-line"; } }
            /// <summary>
            /// Yes and No use circled check and circled x-mark icons as a matching pair.
            /// </summary>
            public static string Yes { get { return "fa-circle-check"; } }
            public static string No { get { return "fa-circle-xmark"; } }
        }

        /// <summary>
        /// Holds the single icon for starting a network scan.
        /// </summary>
        public static class NetworkDiscovery
        {
            public static string ScanNetwork { get { return "fa-radar"; } }
        }

        /// <summary>
        /// Icons for organizations, people, contact data, login and location fields; several repeat
        /// values from other groups.
        /// </summary>
        public static class UserManagement
        {
            public static string Organization { get { return "fa-building"; } }
            public static string OrganizationType { get { return "fa-building-flag"; } }
            /// <summary>
            /// OrganizationDisabled pairs a crossed-out building with the plain Organization
            /// building icon.
            /// </summary>
            public static string OrganizationDisabled { get { return "fa-building-circle-xmark"; } }
            /// <summary>
            /// OrganizationCode shares fa-hashtag with Issue.ChangeNumber.
            /// </summary>
            public static string OrganizationCode { get { return "fa-hashtag"; } }
            public static string TaxIdentificationNumber { get { return "fa-file-invoice"; } }
            public static string CourtRegisterNumber { get { return "fa-landmark"; } }
            public static string StatisticalNumber { get { return "fa-chart-column"; } }
            /// <summary>
            /// NationalIdNumber shares fa-id-card with Navigation.Persons.
            /// </summary>
            public static string NationalIdNumber { get { return "fa-id-card"; } }
            public static string MemberEmailMask { get { return "fa-envelope-circle-check"; } }
            public static string OrganizationalStructure { get { return "fa-sitemap"; } }
            public static string LocationStructure { get { return "fa-map-location-dot"; } }
            public static string Comopany { get { return "fa-buildings"; } }
            public static string User { get { return "fa-user"; } }
            public static string Users { get { return "fa-users"; } }
            public static string UserGroup { get { return "fa-user-group"; } }
            /// <summary>
            /// Phone shares fa-phone with Navigation.Telephony, while StationaryPhone uses
            /// fa-phone-office.
            /// </summary>
            public static string Phone { get { return "fa-phone"; } }
            public static string EmailAddress { get { return "fa-at"; } }
            public static string ProxyEmailAddress { get { return "fa-envelopes"; } }
            public static string MobilePhone { get { return "fa-mobile-screen-button"; } }
            public static string StationaryPhone { get { return "fa-phone-office"; } }
            public static string Fax { get { return "fa-fax"; } }
            public static string PersonAttribute { get { return "fa-tag"; } }
            /// <summary>
            /// Location and Address both return fa-location-dot.
            /// </summary>
            public static string Location { get { return "fa-location-dot"; } }
            public static string Department { get { return "fa-building-user"; } }
            public static string JobTitle { get { return "fa-id-card-clip"; } }
            public static string Manager { get { return "fa-user-tie"; } }
            /// <summary>
            /// UserLogin and UserLoginDisabled pair a user-key icon with a user-slash icon.
            /// </summary>
            public static string UserLogin { get { return "fa-user-key"; } }
            public static string UserLoginDisabled { get { return "fa-user-slash"; } }
            /// <summary>
            /// TwoFactorAuthentication and Settings2FA both return fa-shield-keyhole, so editing
            /// one leaves the other unchanged.
            /// </summary>
            public static string TwoFactorAuthentication { get { return "fa-shield-keyhole"; } }
            public static string Address { get { return "fa-location-dot"; } }
            /// <summary>
            /// Contact shares fa-address-book with Navigation.Contacts.
            /// </summary>
            public static string Contact { get { return "fa-address-book"; } }
            public static string PersonDuties { get { return "fa-calendar-circle-user"; } }
            public static string CostCenter { get { return "fa-dollar-sign"; } }
            public static string Country { get { return "fa-globe"; } }
            public static string Vip { get { return "fa-crown"; } }
            public static string ServiceDeskAgent { get { return "fa-user-headset"; } }
            public static string Settings2FA { get { return "fa-shield-keyhole"; } }
        }

        /// <summary>
        /// Icons for settings pages; SNMP and Windows each hold a style class plus an icon class.
        /// </summary>
        public static class Settings
        {
            public static string Credentials { get { return "fa-shield-alt"; } }
            /// <summary>
            /// Uses the far style prefix with fa-network-wired, the same icon that
            /// Navigation.Network returns without a style class.
            /// </summary>
            public static string SNMP { get { return "far fa-network-wired"; } }
            public static string Windows { get { return "fa-brands fa-windows"; } }
        }

        /// <summary>
        /// Icons for navigation menu entries, including the collapse and expand arrows, which point
        /// left and right.
        /// </summary>
        public static class Navigation
        {
            /// <summary>
            /// ModuleDashboard differs from Common.Dashboard, which uses fa-objects-column.
            /// </summary>
            public static string ModuleDashboard { get { return "fa-tachometer-alt-fast"; } }
            public static string CollapseMenu { get { return "fa-chevron-left"; } }
            public static string ExpandMenu { get { return "fa-chevron-right"; } }

            /// <summary>
            /// Module entries follow; AssetTypes, Inventory, Documents, Contacts, Telephony,
            /// Persons and PersonAbsences each repeat a value found in another group.
            /// </summary>
            public static string AssetTypes                { get { return "fa-shapes"; } }
            /// <summary>
            /// Rules here is fa-project-diagram, unlike Common.Rules, which is fa-bolt.
            /// </summary>
            public static string Rules                     { get { return "fa-project-diagram"; } }
            public static string Actions                   { get { return "fa-location"; } }
            public static string Software                  { get { return "fa-compact-disc"; } }
            public static string Inventory                 { get { return "fa-box-open"; } }
            public static string Workstations              { get { return "fa-tv"; } }
            public static string Licenses                  { get { return "fa-file-signature"; } }
            public static string DataImport                { get { return "fa-file-import"; } }
            public static string Configuration             { get { return "fa-cogs"; } }
            public static string AssetInventory            { get { return "fa-list-alt"; } }
            public static string DesktopAgents             { get { return "fa-computer-classic"; } }
            public static string Network                   { get { return "fa-network-wired"; } }
            public static string Synchronization           { get { return "fa-sync-alt"; } }
            public static string Workflows                 { get { return "fa-chart-network"; } }
            public static string Documents                 { get { return "fa-file-alt"; } }
            public static string Issues                    { get { return "fa-life-ring"; } }
            public static string WorkLog                   { get { return "fa-user-clock"; } }
            public static string Announcements             { get { return "fa-scroll"; } }
            public static string CommentTemplates          { get { return "fa-credit-card-front"; } }
            public static string NotificationTemplates     { get { return "fa-envelope-open-text"; } }
            public static string PersonAbsences            { get { return "fa-book"; } }
            public static string Persons                   { get { return "fa-id-card"; } }
            public static string Roles                     { get { return "fa-user-tag"; } }
            public static string ConditionalAccess         { get { return "fa-hand-point-up"; } }
            public static string Contracts                 { get { return "fa-file-contract"; } }
            public static string DocumentTypes             { get { return "fa-file"; } }
            public static string Attributes                { get { return "fa-files"; } }
            public static string MobileDevices             { get { return "fa-mobile-android-alt"; } }
            public static string Policies                  { get { return "fa-shield-check"; } }
            /// <summary>
            /// Profiles uses fa-cog, while Configuration uses the plural fa-cogs.
            /// </summary>
            public static string Profiles                  { get { return "fa-cog"; } }
            public static string DataSources               { get { return "fa-server"; } }
            public static string Notifications             { get { return "fa-bell"; } }
            public static string Translations              { get { return "fa-language"; } }
            public static string Diagnostics               { get { return "fa-stethoscope"; } }
            public static string RecurringTasks            { get { return "fa-repeat-alt"; } }
            public static string Mailboxes                 { get { return "fa-mailbox"; } }
            public static string Schedules                 { get { return "fa-clipboard-list"; } }
            public static string Integrations              { get { return "fa-link"; } }
            public static string UserGroups                { get { return "fa-users-class"; } }
            public static string Organizations             { get { return "fa-user-friends"; } }
            public static string Contacts                  { get { return "fa-address-book"; } }
            public static string Telephony                 { get { return "fa-phone"; } }


        }
    }
}
