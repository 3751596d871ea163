/*
 * Diagram relation list query with an optional item id and a Recursive flag that is false by
 * default.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetDiagramCIRelationListQuery : BaseListQuery
    {
        public Guid? ConfigurationItemId { get; set; }
        public bool Recursive { get; set; } = false;

    }
}
