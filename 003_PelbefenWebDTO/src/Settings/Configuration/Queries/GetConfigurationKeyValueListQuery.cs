/*
 * List query filtering configuration values by optional agent, group and Keys; Keys is null unless
 * set.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetConfigurationKeyValueListQuery : BaseListQuery
    {
        public Guid? AgentId { get; set; }
        public List<string> Keys { get; set; }
        public Guid? ConfigurationGroupId { get; set; }
    }
}
