using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory
{
    /// <summary>
    /// LicenseInventoryDto
    /// </summary>
    public class LicenseInventoryDto : BaseDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Id
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// LicenseTypeId
        /// </summary>
        public Guid? LicenseTypeId { get; set; }

        /// <summary>
        /// LicenseType
        /// </summary>
        public LicenseTypeDto LicenseType { get; set; }

        /// <summary>
        /// LicenseKind
        /// </summary>
        public int LicenseKind { get; set; }

        /// <summary>
        /// SoftwareProductId
        /// </summary>
        public Guid? SoftwareProductId { get; set; }

        /// <summary>
        /// SoftwareProduct
        /// </summary>
        public SoftwareProductDto SoftwareProduct { get; set; }

        /// <summary>
        /// OrganizationId
        /// </summary>
        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// Organization
        /// </summary>
        public OrganizationDto Organization { get; set; }

        /// <summary>
        /// OrganizationalStructureId
        /// </summary>
        public Guid? OrganizationalStructureId { get; set; }

        /// <summary>
        /// OrganizationalStructure
        /// </summary>
        public OrganizationalStructureDto OrganizationalStructure { get; set; }

        /// <summary>
        /// LocationStructureId
        /// </summary>
        public Guid? LocationStructureId { get; set; }

        /// <summary>
        /// LocationStructure
        /// </summary>
        public LocationStructureDto LocationStructure { get; set; }

        /// <summary>
        /// Location
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// ExpiryDate
        /// </summary>
        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// SupportDate
        /// </summary>
        public DateTime? SupportDate { get; set; }

        /// <summary>
        /// PurchaseDate
        /// </summary>
        public DateTime? PurchaseDate { get; set; }

        /// <summary>
        /// Vendor
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// DistributorOrganization
        /// </summary>
        public OrganizationDto DistributorOrganization { get; set; }

        /// <summary>
        /// DistributorOrganizationId
        /// </summary>
        public Guid? DistributorOrganizationId { get; set; }

        /// <summary>
        /// SerialNo
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// InventoryNo
        /// </summary>
        public string InventoryNo { get; set; }

        /// <summary>
        /// InvoiceNo
        /// </summary>
        public string InvoiceNo { get; set; }

        /// <summary>
        /// NetUnitPrice
        /// </summary>
        public float? NetUnitPrice { get; set; }

        /// <summary>
        /// PurchaseVAT
        /// </summary>
        public float? PurchaseVAT { get; set; }

        /// <summary>
        /// GrossUnitPrice
        /// </summary>
        public float? GrossUnitPrice { get; set; }

        /// <summary>
        /// QuantityPerUsers
        /// </summary>
        public int QuantityPerUsers { get; set; }

        /// <summary>
        /// QuantityPerComputers
        /// </summary>
        public int QuantityPerComputers { get; set; }

        /// <summary>
        /// QuantityNetwork
        /// </summary>
        public int QuantityNetwork { get; set; }

        /// <summary>
        /// QuantityPerUsersInUse
        /// </summary>
        public int QuantityPerUsersInUse { get; set; }

        /// <summary>
        /// QuantityPerComputersInUse
        /// </summary>
        public int QuantityPerComputersInUse { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
        #endregion ===========================================================================(Properties)

        #region ===== Relations ===================================================================
        /// <summary>
        /// Keys
        /// </summary>
        public List<LicenseInventoryKeyDto> Keys { get; set; }
        #endregion ========================================================================(Relations)
    }
}
