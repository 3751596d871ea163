/*
 * Item list query with optional filters by type ids, hierarchy type, item and assigned issue, plus
 * flags to include disabled items and relations; both flags default to false.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemListQuery : BaseListQuery
    {
        public List<Guid>? CiTypeIds { get; set; }
      
        public Guid? HierarchyCITypeId { get; set; }
        public Guid? CIId { get; set; }
        public Guid? AssignedToIssueId { get; set; }

        public bool IncludeDisabled { get; set;}
        public bool IncludeRelations { get; set; }

    }
}
