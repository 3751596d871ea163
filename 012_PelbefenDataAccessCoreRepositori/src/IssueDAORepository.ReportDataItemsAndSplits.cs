/*
 * Defines the row and projection types the issue repository uses to build reports and
 * aggregations, plus static helpers that reshape issue data before reporting. Each Split method
 * takes a list of issues and returns a new list. An issue holding N values in one collection
 * becomes N deep copies with one value each, while issues whose collection is null or empty pass
 * through unchanged. Applying several splits in turn multiplies rows: an issue with two assignees
 * and three cost centers yields six rows. GetApprovalStatus folds a set of approvals into one
 * status, and GetAttributeDisplayValue turns a stored attribute value into text.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
		#region public_methods
		/// <summary>
		/// Written as a record with an explicit constructor and Deconstruct, so callers can build
		/// it positionally and unpack it as var (content, author, created) = dto; the properties
		/// are init-only and cannot change after construction.
		/// </summary>
		public record LastCommentDto
		{
			public LastCommentDto(string Content, string AuthorFullName, DateTime CreatedDate)
			{
				this.Content = Content;
				this.AuthorFullName = AuthorFullName;
				this.CreatedDate = CreatedDate;
			}
			public string Content { get; init; }
			public string AuthorFullName { get; init; }
			public DateTime CreatedDate { get; init; }

			/// <summary>
			/// Out parameters follow the constructor's order, so positional construction and
			/// deconstruction line up field for field.
			/// </summary>
			public void Deconstruct(out string Content, out string AuthorFullName, out DateTime CreatedDate)
			{
				Content = this.Content;
				AuthorFullName = this.AuthorFullName;
				CreatedDate = this.CreatedDate;
			}
		}

        /// <summary>
        /// One row per issue for SLA average-time figures: nullable response and resolution times
        /// with the category, group, priority and impact labels and weights used to group them.
        /// Assignee names and ids are lists, so one issue can carry several assignees.
        /// </summary>
        public class GetSLAAverageTimeItem
        {
            public int? SLAResponseTime { get; set; }
            public int? SLAResolutionTime { get; set; }
            public string IssueCategory { get; set; }
            public string AssigneeGroup { get; set; }
            public string IssuePriority { get; set; }
            public string IssueImpact { get; set; }
            public int? IssuePriorityWeight { get; set; }
            public int? IssueImpactWeight { get; set; }
			public List<string> AssigneePerson { get; set; }
			public List<Guid> AssigneePersonId { get; set; }

        }

        /// <summary>
        /// Gathers the work-time entries of one issue together with that issue's category, assignee
        /// group, priority and impact labels and weights, so entries can be summed per grouping.
        /// </summary>
        private class IssueWorkTimeEntityItem
        {

            public List<IssueWorkTimeItem> WorkTime { get; set; }
            public string IssueCategory { get; set; }
            public string AssigneeGroup { get; set; }
            public string IssuePriority { get; set; }
            public string IssueImpact { get; set; }
            public int? IssuePriorityWeight { get; set; }
            public int? IssueImpactWeight { get; set; }

		}

        /// <summary>
        /// A single work-time entry. WorkStop is nullable, so an entry may have a start date with
        /// no recorded stop.
        /// </summary>
        private class IssueWorkTimeItem
        {
            public int Time { get; set; }
            public string AssigneePerson { get; set; }
            public DateTime CreatedAt { get; set; }
            public DateTime WorkDate { get; set; }
            public DateTime? WorkStop { get; set; }
		}
        #endregion


        #region entity_methods

        /// <summary>
        /// Flattened form attribute value: its definition, name, label, raw value, display
        /// template, optional order index, visibility conditions and data type.
        /// </summary>
        private class AttributeValues_
        {
            public Guid? DefinitionId { get; set; }
            public string AttributeName { get; set; }
            public string Label { get; set; }
            public string Value { get; set; }
            public string ValueDisplayTemplate { get; set; }
            public int? OrderIndex { get; set; }
            public List<FormAttributeCondition> Conditions { get; set; }
            public Shared.AttributeDataType DataType { get; set; }
        }

        #endregion

        public class FormAttributeOrderIndex
        {
            public Guid AttributeId { get; set; }
            public List<FormAttributeCondition> Conditions { get; set; }
            public int? TabIndex { get; set; }
            public int LayoutSectionNumber { get; set; }
            public int LayoutOrderIndex { get; set; }

            /// <summary>
            /// Builds one sort key from tab, section and position as tab*1000 + section*100 +
            /// position; tab 2, section 3, position 7 gives 2307. A null TabIndex counts as 0, so
            /// untabbed attributes sort before tab 1. The key keeps that ordering only while
            /// LayoutOrderIndex stays below 100 and LayoutSectionNumber below 10: section 0
            /// position 150 and section 1 position 50 both give 150.
            /// </summary>
            public int GetOrderIndex()
            {
				return ((this.TabIndex ?? 0) * 1000) + (this.LayoutSectionNumber * 100) + (this.LayoutOrderIndex);
            }
        }

        /// <summary>
        /// Minimal projection used when grouping issues by assignee group and assignee persons.
        /// </summary>
        public class IssueForAssigneePersonGroupAggregation
		{
			public Guid Id { get; set; }
            public Guid? AssigneeGroupId { get; set; }
			public List<Guid> AssigneePersonIds { get; set; }
		}

        /// <summary>
        /// Minimal projection of an issue's id and status, used when counting issues per status.
        /// </summary>
        public class IssueForStatusAggregation
        {
            public Guid Id { get; set; }
			public Guid IssueStatusId { get; set; }
		}

        /// <summary>
        /// One row of an issue summary. Aggregate holds the grouping label, and the integers count
        /// issues per state, with separate counts for those whose SLA expired.
        /// </summary>
        public class ReportIssueSummaryItem
        {
            public string Aggregate { get; set; }
			public int NewNotResponded { get; set; }
			public int NewNotRespondedSLAExipred { get; set; }
			public int InProgress { get; set; }
			public int ExpiredInProgress { get; set; }
			public int Closed { get; set; }
			public int ClosedSLAExpired { get; set; }
		}

        public class ELRENOEnovaReportItem
        {
            public string Number { get; set; }
            public DateTime? CreatedDate { get; set; }
            public DateTime? ReceiptDate { get; set; }
            public DateTime? ClosedDate { get; set; }
            public Guid? StatusSystemCode { get; set; }
            public string PriorityName { get; set; }
			public Guid? OrganizationaStructureId { get; set; }
			public string AssigneePerson { get; set; }
			public string LastComment { get; set; }
			/// <summary>
			/// Remaining times are signed: a negative TimeSpan means the deadline has already
			/// passed by that amount.
			/// </summary>
			public TimeSpan? RemainingTimeResponse { get; set; }
			public TimeSpan? RemainingTimeResolution { get; set; }
            /// <summary>
            /// Apsolutna vrednost u minutima za Tr
            /// </summary>
			public double? Tr
			{
				get
				{
                    // Tr is non-null only when the response deadline is overrun. Remaining -90
                    // minutes gives 90; a remaining time of 0 or more, or no value, gives null.
                    if(RemainingTimeResponse != null)
                    {
                        // The local holds minutes, taken from TotalMinutes.
                        double TrSeconds = RemainingTimeResponse.Value.TotalMinutes;
                        if (TrSeconds < 0)
                        {
                            return TrSeconds * -1;
                        }
                    }
                    return null;
				}
			}
			/// <summary>
			/// Apsolutna vrednost u minutima za Tz
			/// </summary>
			public double? Tz
			{
				get
				{
                    // Same rule as Tr, applied to the resolution deadline: only a negative
                    // remaining time produces a value, turned positive.
                    if (RemainingTimeResolution != null)
                    {
                        double TzSeconds = RemainingTimeResolution.Value.TotalMinutes;
                        if (TzSeconds < 0)
                        {
                            return TzSeconds * -1;
                        }
                    }
                    return null;
				}
			}
			/// <summary>
			/// Apsolutna vrednost u minutima za Tk
			/// </summary>
			public double? Tk
			{
				get
				{
					// Reads RemainingTimeResolution exactly as Tz does, so Tk always has the same
					// value as Tz.
					if (RemainingTimeResolution != null)
					{
						double TzSeconds = RemainingTimeResolution.Value.TotalMinutes;
						if (TzSeconds < 0)
						{
							return TzSeconds * -1;
						}
					}
					return null;
				}
			}
		}

        /// <summary>
        /// One row of the security incident report, with reporter, dates, status code, assignee
        /// group, category and the last comment as text.
        /// </summary>
        public class ELRENOSecurityIncidentItem
        {
			public string Number { get; set; }
			public string Description { get; set; }
			public Guid? ReporterOrganizationalStructureId { get; set; }
			public string ReporterLocation { get; set; }
			public DateTime? CreatedDate { get; set; }
			public DateTime? ClosedDate { get; set; }
			public Guid? StatusSystemCode { get; set; }
			public string AssigneeGroup { get; set; }
			public string IncidentCategory { get; set; }
			public string P { get; set; }
			public string I { get; set; }
			public string D { get; set; }
			public string Weight { get; set; }
			public string LastComment { get; set; }
		}

        /// <summary>
        /// Flat per-issue report row. Multi-valued links are kept as id lists, and the single-id
        /// properties below expose the first element for grouping.
        /// </summary>
        public class ServiceDeskReportDataItem : IAssigneePersonItem, ICloneable
        {
            public Guid IssueId { get; set; }
            public Guid? IssueTypeId { get; set; }
            public Guid? IssueCategoryId { get; set; }
            public Guid? IssuePriorityId { get; set; }
            public Guid? IssueStatusId { get; set; }
            public int? IssuePriorityWeight { get; set; }
            public Guid? IssueImpactId { get; set; }
            public int? IssueImpactWeight { get; set; }
            public List<Guid> AssigneePersonIds { get; set; }
            public Guid? AssigneeGroupId { get; set; }
            public string ReporterCompany { get; set; }
            public Guid? ReporterPersonId { get; set; }
            public DateTime? CreatedDate { get; set; }
            public DateTime? ClosedDate { get; set; }
            /// <summary>
            /// Null when the list is null or empty, otherwise its first id. After
            /// SplitByAssigneePersons each row holds exactly one id, so this is that row's
            /// assignee.
            /// </summary>
            public Guid? AssigneePersonId => AssigneePersonIds != null && AssigneePersonIds.Count > 0 ? AssigneePersonIds.FirstOrDefault() : null;
            public Guid? WorkflowStageId { get; set; }
            public bool IsQuestionnaireFill { get; set; }
            public List<Guid>? ConfigurationItemIds { get; set; }
            /// <summary>
            /// Same first-or-null rule for configuration items.
            /// </summary>
            public Guid? ConfigurationItemId => ConfigurationItemIds != null && ConfigurationItemIds.Count > 0 ? ConfigurationItemIds.FirstOrDefault() : null;
            public List<Guid>? AssetIds { get; set; }
            /// <summary>
            /// Same first-or-null rule for assets.
            /// </summary>
            public Guid? AssetId => AssetIds != null && AssetIds.Count > 0 ? AssetIds.FirstOrDefault() : null;
            public Guid? ReporterOrganizationId { get; set; }

			/// <summary>
			/// MemberwiseClone is a shallow copy: the clone shares the same list instances as the
			/// original, so clearing or adding to a list on one changes the other.
			/// </summary>
			public object Clone()
			{
                return this.MemberwiseClone();
			}
		}

		/// <summary>
		/// Adds per-issue SLA flags for response and resolution: whether an SLA applies and whether
		/// it expired. HasAnySla is a separate settable flag, not computed from these.
		/// </summary>
		public class ServiceDeskReportSLADataItem : ServiceDeskReportDataItem, ICloneable 
        {
            public bool HasSLAInResponse { get; set; }
            public bool SLAExpiredInResponse { get; set; }
            public bool HasSLAInResolution { get; set; }
            public bool SLAExpiredInResolution { get; set; }

            /// <summary>
            /// Hides the base Clone, and the class lists ICloneable again, so ICloneable.Clone
            /// calls this version. MemberwiseClone copies the runtime type either way, so both
            /// return an object of the same class with shared lists.
            /// </summary>
            public new object Clone()
            {
                return this.MemberwiseClone();
            }
            public bool HasAnySla { get; set; }
		}

		/// <summary>
		/// SLA row extended with the creation year and month, so rows can be grouped per calendar
		/// month.
		/// </summary>
		public class BrivolixIssueMonthlySummaryReportDataItem : ServiceDeskReportSLADataItem
        {
			public int CreatedYear { get; set; }
			public int CreatedMonth { get; set; }
		}

		public partial class UserDefinedServiceDeskReportDataItem : ServiceDeskReportDataItem
        {
            /// <summary>
            /// Cost-center links, split into single-id rows by SplitByCostCenters.
            /// </summary>
            public List<Guid> CostCenterIds { get; set; }
            /// <summary>
            /// First cost center or null, read per row after splitting.
            /// </summary>
            public Guid? CostCentersId => CostCenterIds == null || CostCenterIds.Count == 0 ? null : CostCenterIds.FirstOrDefault();
            /// <summary>
            /// Declares its own ConfigurationItemIds, hiding the base list. Code holding the item
            /// as ServiceDeskReportDataItem, including the base ConfigurationItemId, reads the base
            /// list and not this one.
            /// </summary>
            public List<Guid> ConfigurationItemIds { get; set; }
            public Guid? ConfigurationItemsId => ConfigurationItemIds == null || ConfigurationItemIds.Count == 0 ? null : ConfigurationItemIds.FirstOrDefault();
            /// <summary>
            /// AssetIds likewise hides the base list, so the base AssetId does not see values
            /// stored here.
            /// </summary>
            public List<Guid> AssetIds { get; set; }
            /// <summary>
            /// Same first-or-null rule as the base AssigneePersonId, over the same list.
            /// </summary>
            public Guid? AssigneePersonsId => AssigneePersonIds != null && AssigneePersonIds.Count > 0 ? AssigneePersonIds.FirstOrDefault() : null;
            public Guid? AssetsId => AssetIds == null || AssetIds.Count == 0 ? null : AssetIds.FirstOrDefault();
            public Guid? IssueUrgencyId { get; set; }
            public DateTime? DueDate { get; set; }
            public DateTime? DueDateSLA { get; set; }
            /// <summary>
            /// Hides the base ReporterOrganizationId; reads through the base type reach a different
            /// property.
            /// </summary>
            public Guid? ReporterOrganizationId { get; set; }
            public Guid? AuthorId { get; set; }
        }

        #region db_migration_methods
        /// <summary>
        /// Gives one row per assignee person. Ids [A, B] become two rows holding [A] and [B], while
        /// an issue with no assignees stays as one row with its list untouched.
        /// </summary>
        internal static List<UserDefinedServiceDeskReportDataItem> SplitByAssigneePersons(List<UserDefinedServiceDeskReportDataItem> issues)
        {
            var resissues = new List<UserDefinedServiceDeskReportDataItem>();
            foreach (var issue in issues)
            {
                if (issue.AssigneePersonIds != null && issue.AssigneePersonIds.Count > 0)
                {
                    // Iterates a snapshot of the ids, so the loop does not depend on the list that
                    // the copies then clear and refill.
                    foreach (var id in issue.AssigneePersonIds.ToList())
                    {
                        // Each copy has its list emptied and given exactly one id, so the other
                        // values of the issue repeat on every row.
                        var resIssue = issue.DeepCopy();
                        resIssue.AssigneePersonIds.Clear();
                        resIssue.AssigneePersonIds.Add(id);
                        resissues.Add(resIssue);
                    }
                    // Skips adding the original, so a split issue appears only as its copies.
                    continue;
                }
                // Unsplit issues are added as the same instance, not copied.
                resissues.Add(issue);
            }
            return resissues;
        }


    /// <summary>
    /// Same splitting rule applied to cost centers: one row per cost-center id, with null or empty
    /// lists passed through.
    /// </summary>
    internal static List<UserDefinedServiceDeskReportDataItem> SplitByCostCenters(List<UserDefinedServiceDeskReportDataItem> issues)
        {
            var resissues = new List<UserDefinedServiceDeskReportDataItem>();
            foreach (var issue in issues)
            {
                if (issue.CostCenterIds != null && issue.CostCenterIds.Count > 0)
                {
                    foreach (var id in issue.CostCenterIds.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.CostCenterIds.Clear();
                        resIssue.CostCenterIds.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// One row per configuration item id, using the same copy, clear and add steps.
        /// </summary>
        internal static List<UserDefinedServiceDeskReportDataItem> SplitByConfigurationItems(List<UserDefinedServiceDeskReportDataItem> issues)
        {
            var resissues = new List<UserDefinedServiceDeskReportDataItem>();
            foreach (var issue in issues)
            {
                if (issue.ConfigurationItemIds != null && issue.ConfigurationItemIds.Count > 0)
                {
                    foreach (var id in issue.ConfigurationItemIds.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.ConfigurationItemIds.Clear();
                        resIssue.ConfigurationItemIds.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// One row per asset id. The null and empty check keeps issues without assets as a single
        /// row.
        /// </summary>
        internal static List<UserDefinedServiceDeskReportDataItem> SplitByAssets(List<UserDefinedServiceDeskReportDataItem> issues)
        {
            var resissues = new List<UserDefinedServiceDeskReportDataItem>();
            foreach (var issue in issues)
            {
                if (issue.AssetIds != null && issue.AssetIds.Count > 0)
                {
                    foreach (var id in issue.AssetIds.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.AssetIds.Clear();
                        resIssue.AssetIds.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }
        /// <summary>
        /// One row per attribute value, each copy keeping a single element of AttributeValues.
        /// </summary>
        internal static List<UserDefinedServiceDeskReportDataItem> SplitByAttributeValues(List<UserDefinedServiceDeskReportDataItem> issues)
        {
            var resissues = new List<UserDefinedServiceDeskReportDataItem>();
            foreach (var issue in issues)
            {
                if (issue.AttributeValues != null && issue.AttributeValues.Count > 0)
                {
                    foreach (var id in issue.AttributeValues.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.AttributeValues.Clear();
                        resIssue.AttributeValues.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// One row per issue solution id, same pattern as the other splits.
        /// </summary>
        internal static List<UserDefinedServiceDeskReportDataItem> SplitByIssueSolutions(List<UserDefinedServiceDeskReportDataItem> issues)
        {
            var resissues = new List<UserDefinedServiceDeskReportDataItem>();
            foreach (var issue in issues)
            {
                if (issue.IssueSolutionIds != null && issue.IssueSolutionIds.Count > 0)
                {
                    foreach (var id in issue.IssueSolutionIds.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.IssueSolutionIds.Clear();
                        resIssue.IssueSolutionIds.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// Splits domain Issue objects by their assignee person collection. Each copy keeps one
        /// element of that navigation collection, and issues with none pass through as the same
        /// instance.
        /// </summary>
        internal static List<Domain.Entities.HelpDdesk.Issue> SplitIssuesByAssigneePersons(List<Domain.Entities.HelpDdesk.Issue> issues)
        {
            var resissues = new List<Domain.Entities.HelpDdesk.Issue>();
            foreach (var issue in issues)
            {
                if (issue.AssigneePersons != null && issue.AssigneePersons.Count > 0)
                {
                    foreach (var id in issue.AssigneePersons.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.AssigneePersons.Clear();
                        resIssue.AssigneePersons.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// Domain-issue split by cost centers, one copy per element.
        /// </summary>
        internal static List<Domain.Entities.HelpDdesk.Issue> SplitIssuesByCostCenters(List<Domain.Entities.HelpDdesk.Issue> issues)
        {
            var resissues = new List<Domain.Entities.HelpDdesk.Issue>();
            foreach (var issue in issues)
            {
                if (issue.CostCenters != null && issue.CostCenters.Count > 0)
                {
                    foreach (var id in issue.CostCenters.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.CostCenters.Clear();
                        resIssue.CostCenters.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// Domain-issue split by configuration items, one copy per element.
        /// </summary>
        internal static List<Domain.Entities.HelpDdesk.Issue> SplitIssuesByConfigurationItems(List<Domain.Entities.HelpDdesk.Issue> issues)
        {
            var resissues = new List<Domain.Entities.HelpDdesk.Issue>();
            foreach (var issue in issues)
            {
                if (issue.ConfigurationItems != null && issue.ConfigurationItems.Count > 0)
                {
                    foreach (var id in issue.ConfigurationItems.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.ConfigurationItems.Clear();
                        resIssue.ConfigurationItems.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        /// <summary>
        /// Domain-issue split by assets, one copy per element.
        /// </summary>
        internal static List<Domain.Entities.HelpDdesk.Issue> SplitIssuesByAssets(List<Domain.Entities.HelpDdesk.Issue> issues)
        {
            var resissues = new List<Domain.Entities.HelpDdesk.Issue>();
            foreach (var issue in issues)
            {
                if (issue.Assets != null && issue.Assets.Count > 0)
                {
                    foreach (var id in issue.Assets.ToList())
                    {
                        var resIssue = issue.DeepCopy();
                        resIssue.Assets.Clear();
                        resIssue.Assets.Add(id);
                        resissues.Add(resIssue);
                    }
                    continue;
                }
                resissues.Add(issue);
            }
            return resissues;
        }

        #endregion

        /// <summary>
        /// The order of checks matters: any rejection wins, even alongside acceptances, so [false,
        /// true] gives Rejected. Calling Any on a null sequence throws ArgumentNullException.
        /// </summary>
        internal static Web.DTO.HelpDesk.Issue.ApprovalStatus? GetApprovalStatus(IEnumerable<IssueApprovalEF> issueApprovals)
        {
            if (issueApprovals.Any(x => x.ApprovalResult == false))
                return Web.DTO.HelpDesk.Issue.ApprovalStatus.Rejected;

            // All is true for an empty sequence, so an issue with no approvals counts as Accepted.
            // A canceled approval counts as satisfied: [true, canceled-with-no-result] gives
            // Accepted.
            if (issueApprovals.All(x => x.ApprovalResult == true || x.CanceledDate.HasValue))
                return Web.DTO.HelpDesk.Issue.ApprovalStatus.Accepted;

            // Reached only with no rejection and at least one approval that is neither accepted
            // nor canceled, e.g. [true, pending] gives InProgress.
            if (issueApprovals.Any(x => !x.ApprovalResult.HasValue && !x.CanceledDate.HasValue))
                return Web.DTO.HelpDesk.Issue.ApprovalStatus.InProgress;

            return null;
        }

        /// <summary>
        /// Returns display text and never null. Dictionary-typed values show the linked dictionary
        /// entry's Value, and any other type uses ToString of GetValue(); a missing entry or value
        /// gives an empty string.
        /// </summary>
        internal static string GetAttributeDisplayValue<T>(AttributeValueEF<T> attributeValue)
        {
            if (attributeValue.DataType == AttributeDataType.DictionaryValue)
            {
                return attributeValue.DictionaryValue?.Value ?? string.Empty;
            }
            else
            {
                return attributeValue.GetValue()?.ToString() ?? string.Empty;
            }
        }
    }
}
