using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceFieldMappingDto
    /// </summary>
    public class DataSourceFieldMappingDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// MapProperties
        /// </summary>
        public List<DataSourceAttributePairDto> Mappings { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
