namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    /// <summary>
    /// Source type of a data source synchronization configuration, as the form offers it; stored as
    /// a number in the configuration's SourceType. Codes 0 to 9 are those of Pelbefen.Shared's
    /// DataSourceType, which the API's synchronization reads.
    /// </summary>
    public enum SyncDataSourceType
    {
        Agent = 0,
        DirectoryService = 1,
        Network = 2,
        DatabaseAssets = 3,
        Knox = 4,
        Virtualization = 5,
        Kaseya = 6,
        DatabaseChecksums = 7,
        ProgetMdm = 8,
        MicrosoftIntune = 9,
        MicrosoftEndpointManager = MicrosoftIntune,
        ManageEngine = 10,
        OCS = 11,
        ODataEndpoint = 12,
        CsvFile = 13,
        AgentCMDB = 14,
    }
}
