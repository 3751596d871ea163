/*
 * Adds optional manager and deputy id filters to the base list query; a null id leaves that filter
 * unset.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.DeputyManager.Queries
{
    public class GetDeputyManagersListQuery : BaseListQuery
    {
        public Guid? ManagerId { get; set; }

        public Guid? DeputyId { get; set; }

        public GetDeputyManagersListQuery()
        {
        }
    }
}
