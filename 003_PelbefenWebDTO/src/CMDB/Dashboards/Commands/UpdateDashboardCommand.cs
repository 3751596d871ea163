/*
 * Carries the new state of a dashboard being edited, with the same fields as the create command
 * except DefaultCode.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Dashboards;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Dashboards.Commands
{
    public class UpdateDashboardCommand : UpdateCommand
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public Guid? UserIdentityId { get; set; }

        /// <summary>
        /// The widgets are sent as one complete list of widget DTOs, not as separate changes.
        /// </summary>
        public List<DashboardWidgetDto> Widgets { get; set; }

        public List<Guid> UserConditionalGroupIds { get; set; }

        public List<Guid> IssueCategoriesIds { get; set; }

        /// <summary>
        /// These flags are non-nullable, so an omitted value deserializes as false and cannot be
        /// told apart from an explicit false.
        /// </summary>
        public bool IsDefault { get; set; }

        public bool IsAgent { get; set; }

        public bool IsUser { get; set; }

        public MHModule? Module { get; set; }

        public Guid? SystemTypeCode { get; set; }
    }
}
