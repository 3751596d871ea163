using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem
{
    /// <summary>
    /// ConfigurationItemDiagramDto
    /// </summary>
    public class ConfigurationItemDiagramDto : BaseDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// DiagramData
        /// </summary>
        public string DiagramData { get; set; }

        /// <summary>
        /// ConfigurationItemId
        /// </summary>
        public Guid? ConfigurationItemId { get; set; }

        /// <summary>
        /// OwnerId
        /// </summary>
        public Guid? OwnerId { get; set; }

        /// <summary>
        /// AccessType
        /// </summary>
        public int AccessType { get; set; }

        /// <summary>
        /// Default
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Template
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// IsSystem
        /// </summary>
        public bool IsSystem { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
