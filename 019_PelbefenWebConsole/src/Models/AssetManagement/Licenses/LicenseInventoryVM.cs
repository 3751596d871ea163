/*
 * Describes one license inventory record for display: ids of related records paired with their
 * loaded objects, purchase data, and license counts by kind. Read-only properties derive flat
 * names and quantity totals from these, so the totals always follow the stored counts and are
 * never set separately.
 */
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryVM
    {
        public System.Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string? Name { get; set; }

        /// <summary>
        /// Each id and its loaded object share a display name. The name properties below read only
        /// the object, so a set id with a null object still gives an empty name.
        /// </summary>
        [Display(Name = "License type")]
        public System.Guid? LicenseTypeId { get; set; }

        [Display(Name = "License type")]
        public LicenseTypeVM? LicenseType { get; set; }
        [Display(Name = "Software product")]
        public System.Guid? SoftwareProductId { get; set; }

        [Display(Name = "Software product")]
        public SoftwareProductVM? SoftwareProduct { get; set; }

        [Display(Name = "Organization")]
        public System.Guid? OrganizationId { get; set; }

        [Display(Name = "Organization")]
        public OrganizationVM? Organization { get; set; }

        [Display(Name = "Organizational structure")]
        public System.Guid? OrganizationalStructureId { get; set; }

        [Display(Name = "Organizational structure")]
        public OrganizationalStructureVM? OrganizationalStructure { get; set; }

        [Display(Name = "Location structure")]
        public System.Guid? LocationStructureId { get; set; }

        [Display(Name = "Location structure")]
        public LocationStructureVM? LocationStructure { get; set; }
        [Display(Name = "Vendor")]
        public string? Vendor { get; set; }

        [Display(Name = "Distributor organization")]
        public System.Guid? DistributorOrganizationId { get; set; }

        [Display(Name = "Distributor organization")]
        public OrganizationVM? DistributorOrganization { get; set; }
        [Display(Name = "Location")]
        public string? Location { get; set; }
        [Display(Name = "Serial no")]
        public string? SerialNo { get; set; }
        [Display(Name = "Inventory no")]
        public string? InventoryNo { get; set; }
        /// <summary>
        /// Dates are nullable, so an unset date stays null rather than a default date.
        /// </summary>
        [Display(Name = "Expiry date")]
        public DateTime? ExpiryDate { get; set; }

        [Display(Name = "Support date")]
        public DateTime? SupportDate { get; set; }

        [Display(Name = "Purchase date")]
        public DateTime? PurchaseDate { get; set; }

        [Display(Name = "Invoice number")]
        public string? InvoiceNo { get; set; }

        /// <summary>
        /// Prices are floats stored independently; nothing here derives the gross price from the
        /// net price and VAT.
        /// </summary>
        [Display(Name = "Net unit price")]
        public float? NetUnitPrice { get; set; }

        [Display(Name = "VAT")]
        public float? PurchaseVAT { get; set; }

        [Display(Name = "Gross unit price")]
        public float? GrossUnitPrice { get; set; }
        [Display(Name = "License kind")]
        public int LicenseKind { get; set; }

        [Display(Name = "Quantity per users")]
        public int QuantityPerUsers { get; set; }
        [Display(Name = "Quantity per computers")]
        public int QuantityPerComputers { get; set; }
        /// <summary>
        /// Has no display name and is left out of Quantity and all the free counts below.
        /// </summary>
        public int QuantityNetwork { get; set; }

        [Display(Name = "Quantity per users in use")]
        public int QuantityPerUsersInUse { get; set; }

        [Display(Name = "Quantity per computers in use")]
        public int QuantityPerComputersInUse { get; set; }
        [Display(Name = "Description")]
        public string? Description { get; set; }

        /// <summary>
        /// Each name falls back to an empty string when its related object is null, except
        /// SoftwareName, which gives "-".
        /// </summary>
        public string LicenseTypeName => LicenseType != null ? LicenseType.Name : string.Empty;
        public string OrganizationName => Organization != null ? Organization.Name : string.Empty;
        public string OrganizationalStructureName => OrganizationalStructure != null ? OrganizationalStructure.Name : string.Empty;
        public string LocationStructureName => LocationStructure != null ? LocationStructure.Name : string.Empty;
        public string DistributorOrganizationName => DistributorOrganization != null ? DistributorOrganization.Name : string.Empty;
        public string SoftwareName => SoftwareProduct != null ? SoftwareProduct.SoftName : "-";
        /// <summary>
        /// Worked example: 10 per users and 5 per computers, with 3 and 5 in use, give Quantity 15,
        /// QuantityInUse 8, QuantityPerUsersFree 7, QuantityPerComputersFree 0 and QuantityFree 7.
        /// </summary>
        public int Quantity => QuantityPerUsers + QuantityPerComputers;
        public int QuantityInUse => QuantityPerUsersInUse + QuantityPerComputersInUse;
        [Display(Name = "Quantity free")]
        public int QuantityFree => QuantityPerUsersFree + QuantityPerComputersFree;
        [Display(Name = "Quantity free per users")]
        public int QuantityPerUsersFree => QuantityPerUsers - QuantityPerUsersInUse;
        [Display(Name = "Quantity free per computers")]
        public int QuantityPerComputersFree => QuantityPerComputers - QuantityPerComputersInUse;
    }
}
