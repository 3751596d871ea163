/*
 * Models a stock of licenses for a software product: where it is used and registered, purchase,
 * expiry and support dates, vendor and distributor, prices, per-user and per-computer quantities,
 * and its keys. UpdateAttributeValue lets a generic attribute edit change one typed property. It
 * picks the target from the definition's system attribute code and reads the matching typed field
 * of the value object. Quantity is derived, not stored. LicenseInventoryKey holds a single key
 * with its activation and account details.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Text.Json.Serialization;

namespace Pelbefen.Domain.Entities.Licenses
{
    public class LicenseInventory : BaseModel
    {
        /// <summary>
        /// License inventory that is not in use must have the OrganizationalStructureId set to null!
        /// </summary>
        public LicenseInventory() 
        {
            // Every new inventory gets its own Guid here. The rule in the summary above, that
            // unused inventory keeps OrganizationalStructureId null, is not enforced anywhere in
            // this class.
            Id = Guid.NewGuid();
        }

        public string Name { get; set; }

        public Guid? LicenseTypeId { get; set; }
        public LicenseType LicenseType { get; set; }

        /// <summary>
        /// Stored as a plain int. UpdateAttributeValue fills it from a numeric attribute value.
        /// </summary>
        public int LicenseKind { get; set; }

        public Guid? SoftwareProductId { get; set; }
        public SoftwareProduct SoftwareProduct { get; set; }

        /// <summary>
        /// Organization where this license is used
        /// </summary>
        public Guid? OrganizationId { get; set; }
        /// <summary>
        /// Organization where this license is used
        /// </summary>
        public Organization Organization { get; set; }

        /// <summary>
        /// Organizational structure where this license is used
        /// </summary>
        public OrganizationalStructure OrganizationalStructure { get; set; }
        /// <summary>
        /// Organizational structure where this license is used
        /// </summary>
        public Guid? OrganizationalStructureId { get; set; }


        /// <summary>
        /// Location structure <OrganizationalUnitsStructure, TypeCode = 'LocationStructure'> where the license is registered
        /// </summary>
        public LocationStructure LocationStructure { get; set; }
        /// <summary>
        /// Location structure <OrganizationalUnitsStructure, TypeCode = 'LocationStructure'> where the license is registered
        /// </summary>
        public System.Guid? LocationStructureId { get; set; }

        public string Location { get; set; }

        public DateTime? PurchaseDate { get; set; }      
        
        public DateTime? ExpiryDate { get; set; }

        public DateTime? SupportDate { get; set; }

        public string Vendor { get; set; }

        public Organization DistributorOrganization { get; set; }
        public Guid? DistributorOrganizationId { get; set; }

        public string SerialNo { get; set; }

        public string InventoryNo { get; set; }

        public string InvoiceNo { get; set; }

        public float? NetUnitPrice { get; set; }

        public float? PurchaseVAT { get; set; }

        public float? GrossUnitPrice { get; set; }

        public int QuantityPerUsers { get; set; }

        /// <summary>
        /// Computed on every read and has no setter: QuantityPerUsers 5 and QuantityPerComputers 3
        /// give 8. QuantityNetwork is not part of the sum.
        /// </summary>
        public int Quantity { get => QuantityPerUsers + QuantityPerComputers; }

        public int QuantityPerComputers { get; set; }

        public int QuantityNetwork { get; set; }

        /// <summary>
        /// The in-use counters are plain values. Nothing here compares them with QuantityPerUsers
        /// or QuantityPerComputers, or stops them from going above those.
        /// </summary>
        public int QuantityPerUsersInUse { get; set; }

        public int QuantityPerComputersInUse { get; set; }

        public string Description { get; set; }


        
        /// <summary>
        /// Not initialised in the constructor, so it is null until it is assigned or loaded.
        /// </summary>
        public System.Collections.Generic.List<LicenseInventoryKey> Keys { get; set; }

		/// <summary>
		/// Updates object properties based on the attribute value model.
		/// </summary>
		/// <param name="attributeDefeinition">For resolving system attributes by identifier.</param>
		/// <param name="a">Attribute value with the new value.</param>
		public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
		{
			// A null SystemAttributeCode is replaced by Guid.Empty, so the switch always has a
			// value. Guid values cannot be compile-time constants, so each case compares through a
			// when guard. Some properties have no case, such as QuantityNetwork and the in-use
			// counters, so attribute edits never change them. A code that matches no case leaves
			// the object unchanged.
			switch (attributeDefeinition.SystemAttributeCode ?? Guid.Empty)
			{
                case var value when value == SystemAttributeCode.LicenseInventoryName:
					Name = a.StringValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryLicenseType:
					// Id values are copied straight across. A null IdValue clears the link instead
					// of keeping the old one.
					LicenseTypeId = a.IdValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryLicenseKind:
					// An empty kind counts as 0, like the quantity cases further down; any
					// fractional part is truncated.
					LicenseKind = (int)a.NumericValue.GetValueOrDefault();
					break;

                case var value when value == SystemAttributeCode.LicenseInventorySoftwareProduct:
					SoftwareProductId = a.IdValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryOrganization:
					OrganizationId = a.IdValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryOrganizationalStructure:
					OrganizationalStructureId = a.IdValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryLocationStructure:
					LocationStructureId = a.IdValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryLocation:
					// Text fields take StringValue as it is, including null.
					Location = a.StringValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventorySerialNo:
					SerialNo = a.StringValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryInventoryNo:
					InventoryNo = a.StringValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryInvoiceNo:
					InvoiceNo = a.StringValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryVendor:
					Vendor = a.StringValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryDistributorOrganization:
					DistributorOrganizationId = a.IdValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryExpiryDate:
					// A null DateTimeValue clears the stored date.
					ExpiryDate = a.DateTimeValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventorySupportDate:
					SupportDate = a.DateTimeValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryPurchaseDate:
					PurchaseDate = a.DateTimeValue;
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryNetUnitPrice:
					// An empty value stays null here instead of becoming 0 as the quantities do. A
					// present value is narrowed to float, which keeps only about seven significant
					// digits.
					NetUnitPrice = a.NumericValue != null ? (float)a.NumericValue : default(float?);
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryPurchaseVAT:
					PurchaseVAT = a.NumericValue != null ? (float)a.NumericValue : default(float?);
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryGrossUnitPrice:
					GrossUnitPrice = a.NumericValue != null ? (float)a.NumericValue : default(float?);
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryQuantityPerUsers:
					// Null becomes 0 and any fraction is dropped, so 4.9 gives 4. This also
					// changes Quantity: with QuantityPerComputers at 3, the total becomes 7.
					QuantityPerUsers = (int)a.NumericValue.GetValueOrDefault();
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryQuantityPerComputers:
					QuantityPerComputers = (int)a.NumericValue.GetValueOrDefault();
					break;

                case var value when value == SystemAttributeCode.LicenseInventoryDescription:
					Description = a.StringValue;
					break;
			}
		}
	}

    /// <summary>
    /// Holds one key of an inventory together with its activation and registered-user details. The
    /// constructor assigns a new Guid, and every value besides Id is optional.
    /// </summary>
    public class LicenseInventoryKey: BaseModel
    {
		public LicenseInventoryKey()
		{
			Id = Guid.NewGuid();
		}

		public string Key { get; set; }

		public string Description { get; set; }

		public int? AccountProvider { get; set; }

		public string CardKey { get; set; }

		public DateTime? ActivationDate { get; set; }

		public string CompanyName { get; set; }

		public string UserPassword { get; set; }

		public string UserEmail { get; set; }

		public string UserFirstName { get; set; }

		public string UserLastName { get; set; }

		public string UserName { get; set; }

		public DateTime? UserBirthDate { get; set; }

		public string UserPhone { get; set; }
	}
}
