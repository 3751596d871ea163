/*
 * Two-level comparison result: a list of configuration items, each with its Guid and name, its
 * attribute value comparisons, and nullable change and approval statuses. ConfigurationItems and
 * AttributeValues have no initializer, so they stay null until set.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class AccessPermissionCompareDto: BaseDto
    {
        public List<AccessPermissionCompareCIDto> ConfigurationItems { get; set; }
    }

    public class AccessPermissionCompareCIDto : BaseDto
    {
        public Guid ConfigurationItemId { get; set; }
        public string ConfigurationItemName { get; set; }
        public List<AccessPermissionCompareCIAttributeValueDto> AttributeValues { get; set; }
        public AccessPermissinoStatus? ChangeStatus { get; set; }
        public ApprovalStatus? ApprovalStatus { get; set; }
    }
}
