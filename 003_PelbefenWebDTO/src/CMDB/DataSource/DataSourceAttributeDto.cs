namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceAttributeDto
    /// </summary>
    public class DataSourceAttributeDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string? Name { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
