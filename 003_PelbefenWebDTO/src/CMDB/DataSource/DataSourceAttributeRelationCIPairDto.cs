namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceAttributeRelationCIPairDto
    /// </summary>
    public class DataSourceAttributeRelationCIPairDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// SourceAttribute
        /// </summary>
        public DataSourceAttributeDto SourceAttribute { get; set; }

        /// <summary>
        /// TypeOfRelation
        /// </summary>
        public DataSourceAttributeDto? TypeOfRelation { get; set; }

        /// <summary>
        /// TypeOfCI
        /// </summary>
        public DataSourceAttributeDto? TypeOfCI { get; set; }

        /// <summary>
        /// SeparatorCharacter
        /// </summary>
        public DataSourceAttributeDto? SeparatorCharacter { get; set; }

        /// <summary>
        /// TypeOfRewriting
        /// </summary>
        public DataSourceAttributeDto? TypeOfRewriting { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
