/*
 * Widget payload for an issue's access permissions. It carries the reporter and service recipient
 * as a Guid plus a name, the issue's own attribute values, and relations that each group items.
 * Each item carries display data, attribute values and a list of approval entries. Each approval
 * entry records one approving person, an optional result, the decision and cancel dates, and a
 * comment.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueAccessPermisssionListWidgetDataDto: BaseDto
    {
        /// <summary>
        /// The constructor creates only an empty Relations list. IssueAttributes, and the Items,
        /// AttributeValues and Approvals lists of the nested classes, start null.
        /// </summary>
        public IssueAccessPermisssionListWidgetDataDto()
        {
            Relations = new List<IssueAccessPermisssionRelationDto>();
        }

        public Guid? ReporterId { get; set; }
        public string ReporterName { get; set; }
        public Guid? ServiceRecipientId { get; set; }
        public string ServiceRecipientName { get; set; }
        public List<IssueAccessPermisssionRelationDto> Relations { get; set; }
        public List<IssueWidgetAttributeValueDto> IssueAttributes { get; set; }
    }

    public class IssueAccessPermisssionRelationDto : BaseDto
    {
        public Guid RelationId { get; set; }
        public string RelationName { get; set; }
        public List<IssueAccessPermisssionItemDto> Items { get; set; }
    }

    public class IssueAccessPermisssionItemDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public Guid? IconFileResourceId { get; set; }
        public List<AttributeDisplayValueDto> AttributeValues { get; set; }
        public List<IssueAccessPermisssionItemApprovalDto> Approvals { get; set; }
    }

    public class IssueAccessPermisssionItemApprovalDto : BaseDto
    {
        public Guid ApprovalPersonId { get; set; }
        public string ApprovalPersonName { get; set; }
        /// <summary>
        /// ApprovalResult is a nullable bool, and the two dates below are separate nullable values,
        /// so one entry can hold any mix of them. Nothing here keeps them consistent.
        /// </summary>
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }
        public DateTime? CanceledDate { get; set; }
        public string CommentContent  { get; set; }
    }
}
