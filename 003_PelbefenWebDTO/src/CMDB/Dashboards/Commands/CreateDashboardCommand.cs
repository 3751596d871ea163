/*
 * Carries the fields for creating a dashboard: name, description, an optional owning identity, its
 * widgets, the conditional groups and issue categories it targets, default and audience flags, and
 * an optional module and system type code.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Dashboards;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Dashboards.Commands
{
    public class CreateDashboardCommand : CreateCommand
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public Guid? UserIdentityId { get; set; }

        public List<DashboardWidgetDto> Widgets { get; set; }

        public List<Guid> UserConditionalGroupIds { get; set; }

        public List<Guid> IssueCategoriesIds { get; set; }

        public bool IsDefault { get; set; }

        public bool IsAgent { get; set; }

        public bool IsUser { get; set; }

        public MHModule? Module { get; set; }

        public Guid? SystemTypeCode { get; set; }

        /// <summary>
        /// The update command in this document has no matching property, so this value can only be
        /// supplied at creation.
        /// </summary>
        public Guid? DefaultCode { get; set; }
    }
}
