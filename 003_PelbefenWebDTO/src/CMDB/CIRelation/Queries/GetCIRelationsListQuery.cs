/*
 * Relation list query around one optional item id; Recursive stays false unless a caller sets it.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetCIRelationsListQuery : BaseListQuery
    {
        public Guid? configurationItemId { get; set; }
        public bool Recursive { get; set; } = false;

    }
}
