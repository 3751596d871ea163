/*
 * Adds an optional role id filter to the base list query for permissions.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Permission.Queries
{
    public class GetPermissionsListQuery : BaseListQuery
    {
        public Guid? RoleId { get; set; }

        public GetPermissionsListQuery()
        {
        }
    }
}
