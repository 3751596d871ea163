/*
 * Grid list query for relations, filtered by an optional item id, a three-state access permission
 * flag, a license inventory and a view definition.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetCIRelationGridInlineListQuery : BaseListQuery
    {
        public Guid? ParentChildConfigurationItemId { get; set; }
        public bool? AccessPermissionType { get; set; }

        public Guid? LicenseInventoryId { get; set; }
        public Guid? ViewDefinitionId { get; set; }
    }
}
