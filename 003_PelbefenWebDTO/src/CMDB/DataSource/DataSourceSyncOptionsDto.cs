namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceSyncOptionsDto
    /// </summary>
    public class DataSourceSyncOptionsDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// AutomaticCreation
        /// </summary>
        public bool AutomaticCreation { get; set; }

        /// <summary>
        /// ITMAutomaticCreationOrUpdatingWorkstations
        /// </summary>
        public bool ITMAutomaticCreationOrUpdatingWorkstations { get; set; }


        /// <summary>
        /// ViewOrTableName - View or Table name to be mapped
        /// </summary>
        public string ViewOrTableName { get; set; }


        /// <summary>
        /// Odata api url
        /// </summary>
        public string? Url { get; set; } = null;

        /// <summary>
        /// ClientId used for get access token
        /// </summary>
        public string? ClientId { get; set; } = null;

        /// <summary>
        /// ClientSecret used for get access token
        /// </summary>
        public string? ClientSecret { get; set; } = null;

        /// <summary>
        /// TenantId Azure Directory Id
        /// </summary>
        public string? TenantId { get; set; } = null;

        /// <summary>
        /// TenantName Display Name
        /// </summary>
        public string? TenantName { get; set; } = null;

        /// <summary>
        /// HostName or IPAddress where application is hosted
        /// </summary>
        public string? HostNameOrAddress { get; set; } = null;
        #endregion ===========================================================================(Properties)
    }
}
