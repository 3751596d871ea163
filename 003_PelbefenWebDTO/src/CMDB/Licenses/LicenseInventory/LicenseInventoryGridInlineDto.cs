using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory
{
    /// <summary>
    /// LicenseInventoryGridInlineDto
    /// </summary>
    public class LicenseInventoryGridInlineDto : BaseDto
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
        /// LicenseTypeName
        /// </summary>
        public string LicenseTypeName { get; set; }

        /// <summary>
        /// SoftwareName
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// OrganizationName
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// OrganizationalStructureName
        /// </summary>
        public string OrganizationalStructureName { get; set; }

        /// <summary>
        /// LocationStructureName
        /// </summary>
        public string LocationStructureName { get; set; }

        /// <summary>
        /// Vendor
        /// </summary>
        public string Vendor { get; set; }

        /// <summary>
        /// DistributorOrganizationName
        /// </summary>
        public string DistributorOrganizationName { get; set; }

        /// <summary>
        /// Location
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// SerialNo
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// InventoryNo
        /// </summary>
        public string InventoryNo { get; set; }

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
        /// LicenseKind
        /// </summary>
        public int LicenseKind { get; set; }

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

        /// <summary>
        /// Keys
        /// </summary>
        public string KeysFormatted { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
