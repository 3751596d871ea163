/*
 * Plain settings holder: recipient, subject and body text, optional numeric time range and report
 * type, and a single-mail preference flag.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ELRENOSendEnovaReportActionParams
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Contents { get; set; }
        public int? TimeRange { get; set; }
        public int? ReportType { get; set; }
        public bool PreferSingleMailWithMultipleRecipients { get; set; }
    }
}
