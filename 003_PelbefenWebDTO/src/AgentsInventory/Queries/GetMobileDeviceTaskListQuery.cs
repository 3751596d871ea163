/*
 * List query for mobile device tasks with an optional agent id and an optional int status code.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries
{
    public class GetMobileDeviceTaskListQuery : BaseListQuery
    {
        public Guid? AgentId { get; set; }
        public int? Status { get; set; }

        public GetMobileDeviceTaskListQuery() : base()
        {
        }
    }
}
