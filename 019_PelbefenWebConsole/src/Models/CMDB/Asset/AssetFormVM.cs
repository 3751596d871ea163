/*
 * Builds the view model for an asset form shown in a modal by turning form attribute definitions
 * into editable field values. One constructor prepares the fields for a new asset from each
 * attribute's JSON default value. The other fills them from an existing asset, using either its
 * built-in properties or its custom attribute values via ToFormAttributeValue. Both constructors
 * pass every field through ApplyControlOptions, attach the matching dictionary definition and give
 * asset image fields an ImageUploadVM. UpdateAttribute and UpdateAttributes later add, move or
 * drop fields, and ApplyDuplicateSerialNoErrors builds model-state keys from a field's position in
 * Attributes.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
	/// <summary>
	/// Attributes is inherited from ModalAttributeContentVM, and every constructor passes the same
	/// view path to the base class.
	/// </summary>
	public class AssetFormVM : ModalAttributeContentVM, IAttributeTabsForm
	{
		/// <summary>
		/// AssetId and CITypeId are set only by the constructor that receives an existing asset;
		/// the other constructors leave both null.
		/// </summary>
		public Guid? AssetId { get; set; }
		public Guid? CITypeId { get; set; }
		public int? AttributeAlignmentType { get; set; }

		public List<FormAttributeTabVM> Tabs { get; set; }
		public int SelectedTabNum { get; set; }

		public AssetFormVM()
			: base("Assets/AssetView")
		{
		}

		/// <summary>
		/// Constructor for a new asset: no stored values exist yet, so each field starts empty or
		/// with its attribute's default value.
		/// </summary>
		public AssetFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, PersonDto initiator, IMapper mapper, Guid tenantId)
			: base("Assets/AssetView")
		{
			Attributes = new List<FormAttributeValueVM>();
			foreach (var attribute in attributeList)
			{
				var attributeVM = mapper.Map<FormAttributeValueVM>(attribute);
				// Assigning Count before the Add makes the index equal the field's final position,
				// so the third field added gets 2.
				attributeVM.AttributeIndex = Attributes.Count;

				// Set default value if available
				if (attribute.DefaultValue.HasValue())
				{
					// PrepareDefaultValue returns a new object deserialized from the JSON default,
					// which replaces the mapped one. The DTO's mapped members are then copied onto
					// it again. The index must be set again because the new object never received
					// it.
					attributeVM = PrepareDefaultValue(attribute, initiator, dictionaries);
					mapper.Map(attribute, attributeVM);
					attributeVM.AttributeIndex = Attributes.Count;
				}
				// Runs after any default value is in place, so the control options apply to the
				// object that is actually stored.
				ApplyControlOptions(attribute, attributeVM);

				//Workaround for preselecting DictionaryDefinition for DefaultValue properly
				if (dictionaries != null)
				{
					// The lookup uses the DTO's DictionaryDefinitionId; when no dictionary
					// matches, null is assigned and replaces whatever the mapper set.
					attributeVM.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
				}

				if (attributeVM.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage)
				{
					// A new asset has no stored image, so the upload control is created without a
					// file id.
					attributeVM.ImageUpload = new ImageUploadVM("Assets", tenantId, ImageContainerSize.Large);
				}

				Attributes.Add(attributeVM);
			}
		}

		/// <summary>
		/// Constructor for editing: each field's value is read from the given asset, and its id and
		/// type are kept on the view model.
		/// </summary>
		public AssetFormVM(List<FormAttributeDto> attributeList, AssetDto ci, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, Guid tenantId)
			: base("Assets/AssetView")
		{
			AssetId = ci.Id;
			CITypeId = ci.AssetTypeId;

			Attributes = new List<FormAttributeValueVM>();
			foreach (var attribute in attributeList)
			{
				var attributeVM = ToFormAttributeValue(attribute, ci, mapper);
				attributeVM.AttributeIndex = Attributes.Count;
				// Layout position and tab are copied from the DTO after mapping, so they always
				// reflect the form definition.
				attributeVM.LayoutOrderIndex = attribute.LayoutOrderIndex;
				attributeVM.FormAttributeTabId = attribute.FormAttributeTabId;
				attributeVM.LayoutSectionNumber = attribute.LayoutSectionNumber;
				ApplyControlOptions(attribute, attributeVM);

				//Workaround for preselecting DictionaryDefinition for DefaultValue properly
				if (dictionaries != null)
				{
					attributeVM.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attributeVM.Attribute.DictionaryDefinitionId);
				}

				if (attributeVM.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage)
				{
					if (attributeVM.IdValue != null)
					{
						// IdValue holds the asset's ImageFileResourceId set by
						// ToFormAttributeValue, so the upload control opens with the stored image;
						// the cast happens only after the null check.
						attributeVM.ImageUpload = new ImageUploadVM((Guid)attributeVM.IdValue, "Assets", tenantId, ImageContainerSize.Large, "");
					}
					else
					{
						attributeVM.ImageUpload = new ImageUploadVM("Assets", tenantId, ImageContainerSize.Large);
					}
				}

				Attributes.Add(attributeVM);
			}
		}

		/// <summary>
		/// Records the duplicate-serial error against the serial number field so the message
		/// appears beside that input. If the form has no serial number field, nothing is added and
		/// model state is unchanged.
		/// </summary>
		public void ApplyDuplicateSerialNoErrors(ModelStateDictionary modelState, IHtmlLocalizer<SharedResource> sharedLocalizer, string serialNo)
		{
			var serialAttribute = Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetSerialNo);
			if (serialAttribute != null)
			{
				// The key is built from the field's position in Attributes plus its value field
				// name, for example Attributes[3]. followed by that name, matching how the form
				// binds the list.
				var modelKey = $"Attributes[{Attributes.IndexOf(serialAttribute)}].{serialAttribute.GetValueFieldName()}";
				modelState.AddModelError(modelKey, string.Format(sharedLocalizer["There are duplicates in the provided list of serial numbers {0}!"].Value, serialNo));
			}
		}

		#region Helper methods

		/// <summary>
		/// Picks the value source with a chain on SystemAttributeCode: built-in codes read a
		/// property of the asset, and any other code falls through to the asset's AttributeValues.
		/// Lookup-style fields get an id in IdValue plus display text in StringValue, with null
		/// text when the related object is null.
		/// </summary>
		private FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, AssetDto asset, IMapper mapper)
		{
			var fav = mapper.Map<FormAttributeValueVM>(a);

			if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetName)
				fav.StringValue = asset.Name;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDNSName)
				fav.StringValue = asset.DNSName;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDescription)
				fav.StringValue = asset.Description;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo)
				fav.StringValue = asset.InventoryNo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetFinancialInventoryNo)
				fav.StringValue = asset.FinancialInventoryNo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetVendor)
				fav.StringValue = asset.Vendor;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDistributor)
				fav.StringValue = asset.Distributor;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetSerialNo)
				fav.StringValue = asset.SerialNo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPartNo)
				fav.StringValue = asset.PartNo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetColor)
				fav.StringValue = asset.Color;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseInvoiceNo)
				fav.StringValue = asset.PurchaseInvoiceNo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate)
			{
				// Dates keep both the typed value and a yyyy-MM-dd string; a null date leaves both
				// null.
				fav.DateTimeValue = asset.PurchaseDate;
				fav.StringValue = asset.PurchaseDate?.ToString("yyyy-MM-dd");
			}

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseNetValue)
			{
				fav.NumericValue = asset.PurchaseNetValue;
				// ToString without a format provider uses the current culture, so decimal
				// separators follow the request culture.
				fav.StringValue = asset.PurchaseNetValue?.ToString();
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseVAT)
			{
				fav.NumericValue = asset.PurchaseVAT;
				fav.StringValue = asset.PurchaseVAT?.ToString();
			}

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseGrossValue)
			{
				fav.NumericValue = asset.PurchaseGrossValue;
				fav.StringValue = asset.PurchaseGrossValue?.ToString();
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetIMEINo)
				fav.StringValue = asset.IMEINo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetIMSINo)
				fav.StringValue = asset.IMSINo;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetIPv4Address)
				fav.StringValue = asset.IPv4Address;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetMacAddress)
				fav.StringValue = asset.MacAddress;

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetModel)
				fav.StringValue = asset.Model;

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate)
			{
				fav.DateTimeValue = asset.ManufactureDate;
				fav.StringValue = asset.ManufactureDate?.ToString("yyyy-MM-dd");
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired)
			{
				fav.DateTimeValue = asset.WarrantyExpired;
				fav.StringValue = asset.WarrantyExpired?.ToString("yyyy-MM-dd");
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate)
			{
				fav.DateTimeValue = asset.ExpiryDate;
				fav.StringValue = asset.ExpiryDate?.ToString("yyyy-MM-dd");
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate)
			{
				fav.DateTimeValue = asset.SupportDate;
				fav.StringValue = asset.SupportDate?.ToString("yyyy-MM-dd");
			}

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOperatingSystem)
				fav.StringValue = asset.OperatingSystem;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOperatingSystemVersion)
				fav.StringValue = asset.OperatingSystemVersion;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetCpuModel)
				fav.StringValue = asset.CpuModel;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetUsedBy)
			{
				fav.IdValue = asset.UsedById;
				fav.StringValue = asset.UsedBy?.FullName;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetManagedBy)
			{
				fav.IdValue = asset.ManagedById;
				fav.StringValue = asset.ManagedBy?.FullName;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetState)
			{
				fav.IdValue = asset.AssetStateId;
				fav.StringValue = asset.AssetState?.NameTranslated;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDistributorOrganization)
			{
				fav.IdValue = asset.DistributorOrganizationId;
				fav.StringValue = asset.DistributorOrganization?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage)
			{
				// Only the file resource id is set here; no display text is produced for the
				// image.
				fav.IdValue = asset.ImageFileResourceId;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLicense)
				fav.IdValue = asset.LicenseId;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetPhoneNumber)
				fav.StringValue = asset.PhoneNumber;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetDepartment)
				fav.StringValue = asset.Department;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLocation)
				fav.StringValue = asset.Location;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetCostCenter)
				fav.StringValue = asset.CostCenter;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganization)
			{
				fav.IdValue = asset.OrganizationId;
				fav.StringValue = asset.Organization?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure ||
				a.Attribute.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure)
			{
				fav.IdValue = asset.OrganizationalStructureId;
				fav.StringValue = asset.OrganizationalStructure?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLocationStructure ||
				a.Attribute.SystemAttributeCode == SystemAttributeCode.CILocationStructure)
			{
				fav.IdValue = asset.LocationStructureId;
				fav.StringValue = asset.LocationStructure?.Name;
			}

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetTeamViewerId)
				fav.StringValue = asset.TeamViewerId;
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate)
			{
				fav.DateTimeValue = asset.LastReviewDate;
				fav.StringValue = asset.LastReviewDate?.ToString("yyyy-MM-dd");
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate)
			{
				fav.DateTimeValue = asset.NextReviewDate;
				fav.StringValue = asset.NextReviewDate?.ToString("yyyy-MM-dd");
			}

			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetProduct)
			{
				fav.IdValue = asset.ProductId;
				fav.StringValue = asset.Product?.NameTranslated;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetAttachments)
			{
				if (asset.FileAttachments != null)
				{
					// Ids and comma-joined names come from the same collection, so they stay in
					// matching order; when the collection is null, both are left as mapped.
					fav.IdValueList = asset.FileAttachments.Select(x => x.Id)?.ToList();
					fav.StringValue = string.Join(",", asset.FileAttachments.Select(x => x.Name));
				}

				// IdValue is set to the asset's own id whether or not attachments exist.
				fav.IdValue = asset.Id;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate)
			{
				fav.DateTimeValue = asset.LoanEndDate;
				fav.StringValue = asset.LoanEndDate?.ToString("yyyy-MM-dd");
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetGuarantors)
			{
				if (asset.Guarantors != null)
				{
					fav.IdValueList = asset.Guarantors.Select(x => x.Id)?.ToList();
					fav.StringValue = string.Join(",", asset.Guarantors.Select(x => x.Name));
				}

				fav.IdValue = asset.Id;
			}
			else //Attribute Values
			{
				// AttributeValues must be non-null here. When the asset has no value for this
				// attribute, av is null and every value member becomes null.
				var av = asset.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);

				fav.DateTimeValue = av?.DateTimeValue;
				fav.BitValue = av?.BitValue;
				fav.DictionaryValueId = av?.DictionaryValueId;
				fav.DictionaryValueIds = av?.DictionaryValueIds;
				fav.NumericValue = av?.NumericValue;
				fav.StringValue = av?.StringValue;
				fav.StringValueList = av?.StringValueList;
				fav.DecimalValue = av?.DecimalValue;

				// The text is overwritten in a fixed order: first the formatted date, then the
				// numeric, decimal and bit values. The last non-null value wins, and a date is
				// formatted as a date, a time or both depending on the control type.
				if ((av?.DateTimeValue) != null)
				{
					if (av.Attribute.ControlType == AttributeControlType.Date)
						fav.StringValue = av.DateTimeValue.Value.ToString("yyyy-MM-dd");
					else if (av.Attribute.ControlType == AttributeControlType.Time)
						fav.StringValue = av.DateTimeValue.Value.ToString("HH:mm");
					else
						fav.StringValue = av.DateTimeValue.Value.ToString("yyyy-MM-dd HH:mm");
				}
				if (av?.NumericValue != null)
					fav.StringValue = av.NumericValue.ToString();
				// A decimal with a currency gains a space and the code, so 12.5 with currency EUR
				// becomes 12.5 EUR; without a currency, only the number is shown.
				if (av?.DecimalValue != null)
					fav.StringValue = av.DecimalValue.ToString() + (!string.IsNullOrEmpty(av.Attribute.Currency) ? " " + av.Attribute.Currency : "");
				if (av?.BitValue != null)
					fav.StringValue = av.BitValue.ToString();
			}

			return fav;
		}

		/// <summary>
		/// Matches by SystemAttributeCode: if a field with that code already exists, only its
		/// section and order change and its value is kept. Otherwise a field is built from the
		/// asset and appended.
		/// </summary>
		public void UpdateAttribute(AssetDto asset, AttributeDefinitionDto attribute, int layoutSectionNumber, int layoutOrderIndex, IMapper mapper)
		{
			if (Attributes.Any(x => x.Attribute.SystemAttributeCode == attribute.SystemAttributeCode))
			{
				Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == attribute.SystemAttributeCode).LayoutSectionNumber = layoutSectionNumber;
				Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == attribute.SystemAttributeCode).LayoutOrderIndex = layoutOrderIndex;
				return;
			}

			// A minimal DTO is built with the translated label and no tab id, because
			// ToFormAttributeValue and the mapper only need the definition and layout.
			var dtoa = new FormAttributeDto
			{
				Attribute = attribute,
				Label = attribute.LabelTranslated,
				LayoutSectionNumber = layoutSectionNumber,
				LayoutOrderIndex = layoutOrderIndex
			};

			var fav = ToFormAttributeValue(dtoa, asset, mapper);
			fav.AttributeIndex = Attributes.Count;
			fav.LayoutOrderIndex = layoutOrderIndex;
			fav.LayoutSectionNumber = layoutSectionNumber;
			Attributes.Add(fav);
		}

		/// <summary>
		/// Compares fields by attribute id: fields present on both sides keep their entered values,
		/// new ones are appended empty and missing ones are dropped. For example, existing A, B, C
		/// with incoming B, C, D gives B, C, D at indexes 0, 1, 2.
		/// </summary>
		public void UpdateAttributes(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
		{ 
			//List of attributes that will be added to Attributes list
			var newAttributes = attributeList.Where(a => !Attributes.Any(ea => ea.Attribute.Id == a.Attribute.Id)).ToList();
			//List of attributes that will be removed from Attributes list
			var attributesToRemoveIds = Attributes.Where(a => !attributeList.Any(ea => ea.Attribute.Id == a.Attribute.Id)).Select(a => a.Attribute.Id).ToList();

			foreach (var attribute in newAttributes)
			{
				// Fields added here get no default value and no asset value, unlike those built by
				// the constructors.
				var attributeVM = mapper.Map<FormAttributeValueVM>(attribute);
				attributeVM.AttributeIndex = Attributes.Count;
				attributeVM.FormAttributeTabId = attribute.FormAttributeTabId;
				attributeVM.LayoutOrderIndex = attribute.LayoutOrderIndex;
				attributeVM.LayoutSectionNumber = attribute.LayoutSectionNumber;

				if (dictionaries != null)
				{
					attributeVM.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
				}

				ApplyControlOptions(attribute, attributeVM);

				Attributes.Add(attributeVM);
			}

			// Removal runs after the additions. Indexes are then reassigned so that each one
			// matches the field's position.
			Attributes.RemoveAll(a => attributesToRemoveIds.Contains(a.Attribute.Id));
			for (var i = 0; i < Attributes.Count; i++)
			{
				Attributes[i].AttributeIndex = i;
			}

			//Workaround for preselecting DictionaryDefinition for DefaultValue properly
			if (dictionaries != null)
			{
				// Runs over every field, including ones that were kept, so each field's dictionary
				// definition matches the current list or becomes null.
				foreach (var attribute in Attributes)
				{
					attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId); 
				}
			}
		}

		/// <summary>
		/// DefaultValue is expected to be JSON for a whole FormAttributeValueVM. For the asset
		/// organizational or location structure with the special logged-in-user value, IdValue is
		/// replaced by the initiator's structure id.
		/// </summary>
		private static FormAttributeValueVM PrepareDefaultValue(FormAttributeDto attribute, PersonDto initiator, List<DictionaryDefinitionVM> dictionaries)
		{
			var attributeVM = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);

			//Assign Org. z. and L. z. from Person logged in (if default value is set to user)
			if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure
				&& attributeVM.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue())
			{
				// The null-conditional chain covers a null initiator, a null or empty membership
				// list and a missing id; in any of these cases, IdValue keeps its deserialized
				// value. Only the first membership is read.
				if (initiator?.OrganizationPerson?.FirstOrDefault()?.OrganizationalStructureId != null && initiator != null)
				{
					attributeVM.IdValue = initiator.OrganizationPerson.FirstOrDefault().OrganizationalStructureId.GetValueOrDefault(); ;
				}
			}
			// Only the asset location code is checked here, so a CI location structure field keeps
			// its JSON default unchanged.
			if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLocationStructure
				&& attributeVM.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue())
			{
				if (initiator?.OrganizationPerson?.FirstOrDefault()?.LocationStructureId != null && initiator != null)
				{
					attributeVM.IdValue = initiator.OrganizationPerson.FirstOrDefault().LocationStructureId.GetValueOrDefault(); ;
				}
			}

			return attributeVM;
		}

		#endregion
	}
}
