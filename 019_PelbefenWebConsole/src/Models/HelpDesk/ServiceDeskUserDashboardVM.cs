/*
 * Carries the filter values of a service desk user's dashboard, which are issue type, category,
 * reporter contact data and assets, alongside the dashboard toolbar model.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class ServiceDeskUserDashboardVM
    {
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueTypeCode { get; set; }

        public Guid? IssueCategoryId { get; set; }
        public string IssueCategoryName { get; set; } = "";

        public Guid? ReporterId { get; set; }
        public string ReporterPhoneNumber { get; set; } = "";
        public string ReporterEmail { get; set; } = "";

        public List<Guid> AssetIds { get; set; }

        /// <summary>
        /// Sets the four nullable ids to Guid.Empty instead of leaving them null, and starts
        /// AssetIds as an empty list. A new dashboard therefore has empty ids and no assets rather
        /// than nulls.
        /// </summary>
        public ServiceDeskUserDashboardVM()
        {
            IssueCategoryId = Guid.Empty;
            ReporterId = Guid.Empty;
            IssueTypeId = Guid.Empty;
            IssueTypeCode = Guid.Empty;
            AssetIds = new List<Guid>();
        }

        public DashboardToolbarVM Dashboard { get; set; }
    }
}
