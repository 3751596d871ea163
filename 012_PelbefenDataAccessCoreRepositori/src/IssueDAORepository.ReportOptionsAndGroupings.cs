/*
 * Defines report row and option types nested in the issue repository.
 * UserDefinedServiceDeskReportDataItem adds reporter, channel, attribute and solution data to the
 * base report row, and DeepCopy produces a copy whose lists are separate from the original's.
 * IssuesReportRenewalsDataItem carries per-issue attribute history and exposes its first assignee
 * through IAssigneePersonItem. The SLA grouping item pairs an SLA row with a grouping string, and
 * the average-time item adds optional SLA response and resolution times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF> {
    public partial class UserDefinedServiceDeskReportDataItem : ServiceDeskReportDataItem {
        public Guid? ReporterId { get; set; }
        public Guid? CommunicationChannelId { get; set; }
        public Guid? ReporterOrganizationalStructureId { get; set; }

        public List<object> AttributeValues { get; set; }
        public Guid? RootCategoryId { get; set; }

        public List<Guid> IssueSolutionIds { get; set; }
        /// <summary>
        /// Yields null for a null or empty list, otherwise the first id; for example, [a, b] gives
        /// a.
        /// </summary>
        public Guid? IssueSolutionsId => IssueSolutionIds == null || IssueSolutionIds.Count == 0 ? null : IssueSolutionIds.FirstOrDefault();
        public UserDefinedServiceDeskReportDataItem DeepCopy() {
            // MemberwiseClone copies list references, so each list below is replaced with a new
            // list; otherwise adding to or removing from a copy's list would change the original's
            // list too.
            var result = (UserDefinedServiceDeskReportDataItem)MemberwiseClone();
            result.CostCenterIds = CostCenterIds != null ? new List<Guid>(CostCenterIds) : null;
            result.ConfigurationItemIds = ConfigurationItemIds != null ? new List<Guid>(ConfigurationItemIds) : null;
            result.AssetIds = AssetIds != null ? new List<Guid>(AssetIds) : null;
            result.AssigneePersonIds = AssigneePersonIds != null ? new List<Guid>(AssigneePersonIds) : null;
            // Only the list is new; the attribute objects inside are the same instances in both
            // copies.
            result.AttributeValues = AttributeValues != null ? new List<object>(AttributeValues) : null;
            result.IssueSolutionIds = IssueSolutionIds != null ? new List<Guid>(IssueSolutionIds) : null;
            return result;
        }
    }

    public class ServiceDeskReportSLAGroupingItem {
        public ServiceDeskReportSLAGroupingItem(ServiceDeskReportSLADataItem item, string grouping) {
            ServiceDeskReportSLADataItem = item;
            Grouping = grouping;
        }
        public ServiceDeskReportSLADataItem ServiceDeskReportSLADataItem { get; set; }
        public string Grouping { get; set; }
    }

    public class ReportSLAAverageTimeItem : ServiceDeskReportDataItem {
        public int? SLAResponseTime { get; set; }
        public int? SLAResolutionTime { get; set; }
    }

    public class UserDefinedReportOptions {
        public bool ForQuestionnaire { get; set; }
    }

    public interface IAssigneePersonItem : ICloneable
    {
        public List<Guid> AssigneePersonIds { get; set; }
        /// <summary>
        /// A default interface member that gives null for a null or empty list, else the first id;
        /// it can be called only through an IAssigneePersonItem reference, not on the class type.
        /// </summary>
        public Guid? AssigneePersonId => AssigneePersonIds != null && AssigneePersonIds.Count > 0 ? AssigneePersonIds.FirstOrDefault() : null;
    }
    public class IssuesReportRenewalsDataItem : ServiceDeskReportDataItem, IAssigneePersonItem {
        public class HistoryDataItem {
            public Guid? NewValueId { get; set; }
            public string NewValueText { get; set; }
            public string OldValueText { get; set; }
            public Guid AttributeDefinitionSystemCode { get; set; }
        }
        public Guid Id { get; set; }
        public List<HistoryDataItem> History { get; set; }
        /// <summary>
        /// Shallow copy: the History list and its HistoryDataItem entries stay shared with the
        /// original.
        /// </summary>
        public object Clone() {
            return MemberwiseClone();
        }
    }
}
