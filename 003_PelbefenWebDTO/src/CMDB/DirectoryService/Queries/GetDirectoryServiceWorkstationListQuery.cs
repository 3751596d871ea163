using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.DirectoryService.Queries
{
    /// <summary>
    /// GetDirectoryServiceWorkstationListQuery
    /// </summary>
    public class GetDirectoryServiceWorkstationListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// Organization Structure filter
        /// </summary>
        public Guid? OrganizationStructureId { get; set; }

        /// <summary>
        /// CheckCollection
        /// </summary>
        public bool? CheckCollection { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
