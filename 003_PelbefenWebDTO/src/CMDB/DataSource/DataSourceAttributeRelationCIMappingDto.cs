using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceAttributeRelationCIMappingDto
    /// </summary>
    public class DataSourceAttributeRelationCIMappingDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// MapProperties
        /// </summary>
        public List<DataSourceAttributeRelationCIPairDto> Mappings { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
