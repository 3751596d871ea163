using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.DataSource
{
    /// <summary>
    /// DataSourceDefinitionDto
    /// </summary>
    public class DataSourceDefinitionDto
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// Id
        /// </summary>
        public Guid? Id { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
