using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceObjectsIdentificationDto
    /// </summary>
    public class DataSourceObjectsIdentificationDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// IdentificationAttributes - List of attribute identification pairs
        /// </summary>
        public List<DataSourceAttributePairDto> IdentificationAttributes { get; set; }

        /// <summary>
        /// NoIdentification - Flag if objects have no identification attributes
        /// </summary>
        public bool? NoIdentification { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
