/*
 * List query for configuration items with many optional filters: type hierarchy, item, type list,
 * relation type, issue category, reporter and attribute, permission action type and a related
 * item.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemForListDataQuery : BaseListQuery
    {
        public Guid? HierarchyCITypeId { get; set; }
        public Guid? CIId { get; set; }
        public List<Guid>? CITypeIds { get; set; }
        public Guid? CIRelationTypeId { get; set; }
        /// <summary>
        /// The only field that defaults to true; the other flags start false or null, and the ids
        /// start null.
        /// </summary>
        public bool IsChild { get; set; } = true;
        public bool IncludeDisabled { get; set; }
        public bool WithoutPersons { get; set; }
        public bool? AssociatedAssetIsAssigned { get; set; }
        public Guid? IssueCategoryId { get; set; }
        public Guid? IssueReporterId { get; set; }
        public Guid? IssueAttributeId { get; set; }
        public Guid? SystemDictionaryValueCodePermissionActionType { get; set; }
        public Guid? RelatedToConfigurationItemId { get; set; }
   }
}
