/*
 * A plain parameter holder with no logic or validation.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ELRENOSendSecurityIncidentRegisterActionParams
    {

        public string To { get; set; }

        public string Subject { get; set; }

        public string Contents { get; set; }

        /// <summary>
        /// Nullable, so null marks an unset value; the code gives no unit or range.
        /// </summary>
        public Nullable<int> TimeRange { get; set; }
        public Nullable<int> ReportType { get; set; }
        /// <summary>
        /// Never initialized here, so it stays null until a caller assigns it.
        /// </summary>
        public List<Guid> OUIds { get; set; }
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool PreferSingleMailWithMultipleRecipients { get; set; }

    }

}
