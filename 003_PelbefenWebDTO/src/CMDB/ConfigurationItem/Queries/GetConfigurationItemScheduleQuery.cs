/*
 * List query keyed by one optional Id.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemScheduleQuery: BaseListQuery
    {
        public Guid? Id { get; set; }
    }
}
