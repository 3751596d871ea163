namespace Pelbefen.Shared;

/// <summary>
/// Source of a data source synchronization configuration; stored as a number in
/// DataSourceSynchronizationConfig.SourceType. Codes follow Web.Console's data source form (0 agent,
/// 1 directory service, 2 network, 4 Knox, 5 virtualization, 6 Kaseya, 8 Proget, 9 Intune).
/// </summary>
public enum DataSourceType
{
    Agent = 0,
    ActiveDirectory = 1,
    Network = 2,
    Database = 3,
    SamsungKnox = 4,
    Virtualization = 5,
    Kaseya = 6,
    DatabaseAgent = 7,
    Proget = 8,
    MicrosoftIntune = 9,
}
