/*
 * Two choices for which hierarchy takes precedence in agent desktop configuration.
 */
namespace Pelbefen.Shared;
public enum AgentDesktopConfigurationPriority {
    OrganizationalStructure,
    LocationStructure
}
