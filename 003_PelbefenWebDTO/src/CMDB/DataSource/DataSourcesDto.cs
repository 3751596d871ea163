using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourcesDto
    /// </summary>
    public class DataSourcesDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// SourceList
        /// </summary>
        public List<DataSourceDefinitionDto> SourceList { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
