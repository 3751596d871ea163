/*
 * List query restricted to the given relation ids; Ids is nullable.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetCIRelationsListByIdsQuery : BaseListQuery
    {
        public List<Guid>? Ids { get; set; }
    }
}
