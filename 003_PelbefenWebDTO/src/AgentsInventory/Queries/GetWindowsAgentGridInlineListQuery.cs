/*
 * Grid list query for Windows agents. It carries all eight settings of GetWindowsAgentListQuery
 * and adds an organization id, a view definition id, an asset flag, and nullable lists of agent,
 * organizational, location and conditional-group ids plus visible asset column names.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetWindowsAgentGridInlineListQuery : BaseListQuery
{
	public bool includeArchived { get; set; }
	public bool includeLiquidated { get; set; }
    /// <summary>
    /// Each of these two flags has a matching nullable id below: ConfigurationGroupId and
    /// OmmitConfigurationGroupId.
    /// </summary>
    public bool FilterByConfigurationGroup { get; set; }
    public bool FilterByOmmitConfigurationGroup { get; set; }
    public Guid? ConfigurationGroupId { get; set; }
    public Guid? OmmitConfigurationGroupId { get; set; }
    public Guid? OrganizationId { get; set; }
    public string EnabledConfigurationKey { get; set; }
    public bool Online { get; set; }
    public Guid? ViewDefinitionId { get; set; }
    public bool WithAsset { get; set; }

    /// <summary>
    /// All five lists are nullable, so a caller can leave any of them unset rather than send an
    /// empty list.
    /// </summary>
    public List<Guid>? AgentIds { get; set; }
    public List<Guid>? OrganizationalStructureIds { get; set; }
    public List<Guid>? LocationStructureIds { get; set; }
    public List<Guid>? AgentConditionalGroupIds { get; set; }
    public List<string>? AssetColumnsVisible { get; set; }

    public GetWindowsAgentGridInlineListQuery() : base()
	{

	}
}
