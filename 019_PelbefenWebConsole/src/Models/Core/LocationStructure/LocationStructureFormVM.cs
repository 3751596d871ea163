/*
 * Form view model for creating or editing a location structure with system and dynamic attributes.
 * All three constructors pass the same view path to ModalAttributeContentVM. MapBaseData copies
 * the record's own ids. ToFormAttributeValue fills one attribute's value from the DTO. Both
 * overrides cast the incoming BaseDto to LocationStructureDto, so any other DTO type throws
 * InvalidCastException.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.LocationStructure;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.LocationStructure
{
	public class LocationStructureFormVM : ModalAttributeContentVM
	{
		public Guid? LocationStructureId { get; set; }

		[Display(Name = "Parent location")]
		public Guid? ParentId { get; set; }
		public Guid OrganizationId { get; set; }
		
		/// <summary>
		/// Parameterless form: only the view path is set, and no attributes or values are loaded.
		/// </summary>
		public LocationStructureFormVM():base("LocationStructures/EditableLocationStructureView")
		{

		}

		/// <summary>
		/// Used when no DTO is supplied, which gives a form with attribute definitions but no
		/// existing values.
		/// </summary>
		public LocationStructureFormVM(
			List<FormAttributeDto?> attributeList, 
			List<DictionaryDefinitionVM> dictionaries, 
			IMapper mapper)
			: base(attributeList, dictionaries, mapper, "LocationStructures/EditableLocationStructureView") { }


		/// <summary>
		/// Used when an existing DTO is supplied, so the base can fill attribute values from it.
		/// </summary>
		public LocationStructureFormVM(List<FormAttributeDto?> attributeList, BaseDto dto, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
			: base(attributeList, dto, dictionaries, mapper, "LocationStructures/EditableLocationStructureView")
		{

		}
		
		/// <summary>
		/// Copies only Id and ParentId; OrganizationId is not taken from the DTO here.
		/// </summary>
		public override void MapBaseData(BaseDto dto)
		{
			
			var axDto = (LocationStructureDto)dto;
			LocationStructureId = axDto.Id;
			ParentId = axDto.ParentId;
		}

		public override FormAttributeValueVM? ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper)
		{
			
			var axDto = (LocationStructureDto)dto;
			// The base result is the starting value, and only the one field written below is
			// overwritten on it.
			var attributeValue = base.ToFormAttributeValue(a, dto, mapper);
			// Each branch matches one system attribute code and sets exactly one field:
			// StringValue for text properties, IdValue for references to people, groups and types.
			// The first match wins.
			if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureName)
			{
				attributeValue.StringValue = axDto.Name;
			}	
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureDescription)
			{
				attributeValue.StringValue = axDto.Description;
			}	
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureManagedBy)
			{
				attributeValue.IdValue = axDto.ManagedById;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureManagedByUserGroup)
			{
				attributeValue.IdValue = axDto.ManagedByUserGroupId;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureAddressCity)
			{
				attributeValue.StringValue = axDto.AddressCity;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureAddressStreet)
			{
				attributeValue.StringValue = axDto.AddressStreet;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureAddressZipCode)
			{
				attributeValue.StringValue = axDto.AddressZipCode;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureAddressPhoneNumbers)
			{
				attributeValue.StringValue = axDto.PhoneNumbers;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureTerritorialCode)
			{
				attributeValue.StringValue = axDto.TerritorialCode;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureType)
			{
				attributeValue.IdValue = axDto.LocationStructureTypeId;
			}
			
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.LocationStructureIdentificationNumber)
			{
				attributeValue.StringValue = axDto.IdentificationNumber;
			}
			else
			{
				//Dynamic attributes
				var attrValue = (axDto.AttributeValues.FirstOrDefault(b => b.AttributeId == a.Attribute.Id));
				attributeValue.DateTimeValue = attrValue?.DateTimeValue;
				attributeValue.BitValue = attrValue?.BitValue;
				attributeValue.DictionaryValueId = attrValue?.DictionaryValueId;
				// A list-valued dictionary attribute is stored one row per value, so its values are
				// taken from every row of the attribute.
				attributeValue.DictionaryValueIds = axDto.AttributeValues.Where(b => b.AttributeId == a.Attribute.Id && b.DictionaryValueId.HasValue).Select(b => b.DictionaryValueId!.Value).ToList();
				// Example: two rows for the attribute with dictionary values A and B give
				// DictionaryValueIds [A, B], while DictionaryValueId holds only A from the first
				// row. NumericValue is cast to float? here.
				attributeValue.NumericValue = (float?)attrValue?.NumericValue;
				attributeValue.DecimalValue = attrValue?.DecimalValue;
				attributeValue.StringValue = attrValue?.StringValue;
				attributeValue.StringValueList = attrValue?.StringValueList;
			}

			return attributeValue;
		}
	}
}
