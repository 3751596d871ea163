namespace Pelbefen.Shared;

/// <summary>
/// Kind of agent an agent data source synchronizes (DataSourceSynchronizationConfig
/// .SourceObjectType when the source is agents); numbers as in Web.Console's data source form.
/// </summary>
public enum AgentTypeEnum
{
    WindowsAgent = 0,
    AndroidAgent = 1,
    SccmAgent = 2,
    IntuneAgent = 3,
}
