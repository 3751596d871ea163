/*
 * Flattens a LicenseInventoryGridInlineDto into a grid row. The constructor copies each field one
 * to one, the Display attributes supply the column captions, and read-only properties derive
 * totals from the quantity fields. The totals are computed on each read, so they follow any later
 * change to the settable quantity fields. No value is clamped, so a free count comes out negative
 * when more licences are in use than owned.
 */
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using System;

namespace Pelbefen.Web.Console.Models.AssetManagement.Licenses
{
    public class LicenseInventoryGridInlineVM
    {
        /// <summary>
        /// Copies each field straight from the dto with no conversion or defaulting; a null dto
        /// throws NullReferenceException at the first read.
        /// </summary>
        public LicenseInventoryGridInlineVM(LicenseInventoryGridInlineDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            LicenseTypeName = dto.LicenseTypeName;
            SoftwareName = dto.SoftwareName;
            OrganizationName = dto.OrganizationName;
            OrganizationalStructureName = dto.OrganizationalStructureName;
            LocationStructureName = dto.LocationStructureName;
            Vendor = dto.Vendor;
            DistributorOrganizationName = dto.DistributorOrganizationName;
            Location = dto.Location;
            SerialNo = dto.SerialNo;
            InventoryNo = dto.InventoryNo;
            ExpiryDate = dto.ExpiryDate;
            SupportDate = dto.SupportDate;
            PurchaseDate = dto.PurchaseDate;
            InvoiceNo = dto.InvoiceNo;
            NetUnitPrice = dto.NetUnitPrice;
            PurchaseVAT = dto.PurchaseVAT;
            GrossUnitPrice = dto.GrossUnitPrice;
            LicenseKind = dto.LicenseKind;
            QuantityPerUsers = dto.QuantityPerUsers;
            QuantityPerComputers = dto.QuantityPerComputers;
            QuantityNetwork = dto.QuantityNetwork;
            QuantityPerUsersInUse = dto.QuantityPerUsersInUse;
            QuantityPerComputersInUse = dto.QuantityPerComputersInUse;
            Description = dto.Description;
            KeysFormatted = dto.KeysFormatted;
        }

        public Guid? Id { get; set; }

        /// <summary>
        /// A caption given as nameof(PelbefenResources.X) evaluates to the member name itself, such
        /// as "Name", while the other captions are plain English literals.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Name))]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "License type")]
        public string LicenseTypeName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Software))]
        public string SoftwareName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Organization))]
        public string OrganizationName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Organizational structure")]
        public string OrganizationalStructureName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Location structure")]
        public string LocationStructureName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Vendor))]
        public string Vendor { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Distributor organization")]
        public string DistributorOrganizationName { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Location))]
        public string Location { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Serial no")]
        public string SerialNo { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Inventory no")]
        public string InventoryNo { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Expiry date")]
        public DateTime? ExpiryDate { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Support date")]
        public DateTime? SupportDate { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Purchase date")]
        public DateTime? PurchaseDate { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Invoice number")]
        public string InvoiceNo { get; set; }
        /// <summary>
        /// The prices are float?, so a row without a price keeps null instead of 0.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Net unit price")]
        public float? NetUnitPrice { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "VAT")]
        public float? PurchaseVAT { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Gross unit price")]
        public float? GrossUnitPrice { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "License kind")]
        public int LicenseKind { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity per users")]
        public int QuantityPerUsers { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity per computers")]
        public int QuantityPerComputers { get; set; }
        /// <summary>
        /// This value is copied from the dto but has no caption, and it is left out of every total
        /// below: Quantity, QuantityInUse and the free counts add only the per-user and
        /// per-computer figures.
        /// </summary>
        public int QuantityNetwork { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity per users in use")]
        public int QuantityPerUsersInUse { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity per computers in use")]
        public int QuantityPerComputersInUse { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Description))]
        public string Description { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = nameof(PelbefenResources.Keys))]
        public string KeysFormatted { get; set; }

        /// <summary>
        /// Counts owned licences across both kinds; for example, 10 per users and 5 per computers
        /// give 15.
        /// </summary>
        public int Quantity
        {
            get
            {
                return QuantityPerUsers + QuantityPerComputers;
            }
        }
        /// <summary>
        /// Counts licences currently in use, summed the same way as Quantity.
        /// </summary>
        public int QuantityInUse
        {
            get
            {
                return QuantityPerUsersInUse + QuantityPerComputersInUse;
            }
        }

        /// <summary>
        /// Adds the two per-kind free counts, which equals Quantity minus QuantityInUse, so a
        /// deficit on one side offsets a surplus on the other. For example, users 10 owned and 4
        /// used give 6, and computers 5 owned and 7 used give -2, so QuantityFree is 4.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity free")]
        public int QuantityFree
        {
            get
            {
                return QuantityPerUsersFree + QuantityPerComputersFree;
            }
        }

        /// <summary>
        /// Owned per-user licences minus those in use, with no lower bound.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity free per users")]
        public int QuantityPerUsersFree
        {
            get
            {
                return QuantityPerUsers - QuantityPerUsersInUse;
            }
        }

        /// <summary>
        /// Does the same calculation for per-computer licences, so 5 owned and 7 in use yields -2.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Quantity free per computers")]
        public int QuantityPerComputersFree
        {
            get
            {
                return QuantityPerComputers - QuantityPerComputersInUse;
            }
        }
    }
}
