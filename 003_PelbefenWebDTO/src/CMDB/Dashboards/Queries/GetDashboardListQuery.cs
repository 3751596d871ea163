/*
 * Holds the filters for listing dashboards, added to the paging and search data of the base list
 * query.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.Dashboards.Queries
{
    public class GetDashboardListQuery : BaseListQuery
    {
        /// <summary>
        /// The explicit initializer matches the default for bool, so OnlyMine is off unless the
        /// caller sets it.
        /// </summary>
        public bool OnlyMine { get; set; } = false;

        public bool DefaultUser { get; set; }

        public bool DefaultAgent { get; set; }

        public MHModule? Module { get; set; }

        public Guid? SystemTypeCode { get; set; }

        public Guid? DefaultCode { get; set; }
    }
}
