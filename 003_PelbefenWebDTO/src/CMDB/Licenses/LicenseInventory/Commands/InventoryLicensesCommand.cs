using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands
{
    /// <summary>
    /// InventoryLicensesCommand
    /// </summary>
    public class InventoryLicensesCommand : CreateCommand
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// AssetCITypeId
        /// </summary>
        public Guid? AssetCITypeId { get; set; }

        #endregion ===========================================================================(Properties)

        #region ===== Relations ===================================================================
        /// <summary>
        /// Keys
        /// </summary>
        public List<LicenseInventoryKeyDto> Keys { get; set; }

        /// <summary>
        /// Attributes
        /// </summary>
        public List<AttributeValueForManipulationDto> AttributeValues { get; set; }

        #endregion ========================================================================(Relations)
    }
}
