/*
 * List query narrowed by an optional person id and an optional list of issue ids, in addition to
 * what BaseListQuery carries.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.CIRelation.Queries
{
    public class GetAccessPermissionProtocolListQuery : BaseListQuery
    {
        public Guid? PersonId { get; set; }
        public List<Guid>? IssueIds { get; set; }

    }
}
