/*
 * List query for Windows agents with includeArchived and includeLiquidated switches, include and
 * omit configuration-group filters, a configuration key string and an online flag.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetWindowsAgentListQuery : BaseListQuery
{
    public bool includeArchived { get; set; }
    public bool includeLiquidated { get; set; }
    /// <summary>
    /// Each of these two flags has a matching nullable id: ConfigurationGroupId and
    /// OmmitConfigurationGroupId.
    /// </summary>
    public bool FilterByConfigurationGroup { get; set; }
    public bool FilterByOmmitConfigurationGroup { get; set; }
    public Guid? ConfigurationGroupId { get; set; }
    public Guid? OmmitConfigurationGroupId { get; set; }
    public string EnabledConfigurationKey { get; set; }
    public bool Online { get; set; }

    public GetWindowsAgentListQuery() : base()
    {

    }
}
