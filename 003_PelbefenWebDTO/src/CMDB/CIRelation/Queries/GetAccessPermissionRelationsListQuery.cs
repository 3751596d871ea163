/*
 * List query for the access-permission relations of one configuration item, selected by a required
 * item id.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetAccessPermissionRelationsListQuery : BaseListQuery
    {
        public Guid ConfigurationItemId { get; set; }

    }
}
