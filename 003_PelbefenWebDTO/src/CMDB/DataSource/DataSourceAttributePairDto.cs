namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceAttributePairDto
    /// </summary>
    public class DataSourceAttributePairDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// SourceAttribute ID
        /// </summary>
        public DataSourceAttributeDto SourceAttribute { get; set; }

        /// <summary>
        /// DestinationAttribute ID
        /// </summary>
        public DataSourceAttributeDto DestinationAttribute { get; set; }

        /// <summary>
        /// AdditionalAttribute
        /// </summary>
        public DataSourceAttributeDto? AdditionalAttribute { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
