/*
 * Form model for creating or editing an organization inside a modal attribute form tied to the
 * Organizations/EditableOrganizationView view. The base constructors receive the form attribute
 * list, the dictionaries and a mapper, and the second one also receives an OrganizationDto.
 * MapBaseData copies the fixed organization fields. ToFormAttributeValue fills each attribute's
 * value from a matching organization property, or otherwise from the organization's custom
 * attribute values. UpdateAttributes reconciles an already built form with a changed attribute
 * list and keeps the values of attributes that remain.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Organization;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Organization {
	public class OrganizationFormVM : ModalAttributeContentVM {
		public Guid? OrganizationId { get; set; }

		[Required(ErrorMessage = "Organization type is required!")]
		[Display(Name = "Organization type")]
		public Guid? OrganizationTypeId { get; set; }

		[Display(Name = "Logo")]
		public Guid? LogoFileResourceId { get; set; }

		[Display(Name = "Disabled")]
		public bool Disabled { get; set; }

		public ImageUploadVM ImageUpload { get; set; }

		[Display(Name = "Member email mask")]
		public string? MemberEmailMask { get; set; }

		public OrganizationFormVM() : base("Organizations/EditableOrganizationView") { }

		public OrganizationFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
			: base(attributeList, dictionaries, mapper, "Organizations/EditableOrganizationView") { }

		public OrganizationFormVM(List<FormAttributeDto> attributeList, OrganizationDto organization, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
			: base(attributeList, organization, dictionaries, mapper, "Organizations/EditableOrganizationView") { }

		/// <summary>
		/// Casts without a type check, so dto must be an OrganizationDto, and OrganizationType must
		/// be set because its Id is read directly.
		/// </summary>
		public override void MapBaseData(BaseDto dto) {
			var x = (OrganizationDto)dto;
			OrganizationId = x.Id;
			OrganizationTypeId = x.OrganizationType.Id;
			LogoFileResourceId = x.LogoFileResourceId;
			Disabled = x.Disabled;
			MemberEmailMask = x.MemberEmailMask;
		}

		/// <summary>
		/// Matches attributes by Attribute.Id. Existing entries that are still listed keep their
		/// current values, entries no longer listed are dropped, and listed attributes not yet
		/// present are appended. Example: current A, B, C with new list B, C, D gives B at index 0,
		/// C at 1, and D appended at 2.
		/// </summary>
		public void UpdateAttributes(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) {
			// Computed before any change, so an id that repeats in attributeList and is absent
			// from the form is added once per repetition.
			var attributesToAdd = attributeList.Where(a => !Attributes.Any(ea => ea.Attribute.Id == a.Attribute.Id)).ToList();
			var attributesToRemoveIds = Attributes.Where(a => !attributeList.Any(ea => ea.Attribute.Id == a.Attribute.Id)).Select(a => a.Attribute.Id).ToList();
			Attributes.RemoveAll(a => attributesToRemoveIds.Contains(a.Attribute.Id));
			// Renumbers the remaining entries so AttributeIndex stays 0 to Count-1 with no gaps,
			// which lets new entries take Count as their index.
			for(int i = 0; i < Attributes.Count; i++) {
				Attributes[i].AttributeIndex = i;
			}
			foreach(var attribute in attributesToAdd) {
				var fav = mapper.Map<FormAttributeValueVM>(attribute);
				// A JSON default value replaces the mapped object entirely. Mapping the attribute
				// onto the deserialized object afterwards overlays the attribute metadata while
				// keeping the default field values.
				if(attribute.DefaultValue.HasValue()) {
					fav = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);
					mapper.Map(attribute, fav);
				}
				ApplyControlOptions(attribute, fav);
				// Count grows with each Add below, so successive new attributes get consecutive
				// indexes.
				fav.AttributeIndex = Attributes.Count;
				fav.LayoutOrderIndex = attribute.LayoutOrderIndex;
				fav.FormAttributeTabId = attribute.FormAttributeTabId;
				fav.LayoutSectionNumber = attribute.LayoutSectionNumber;
				fav.DataFilter = attribute.DataFilter;
				if(dictionaries != null) {
					fav.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
				}
				Attributes.Add(fav);
			}
			// Refreshes the dictionary definition on every attribute, kept ones included. With
			// null dictionaries or no matching id, it becomes null.
			foreach(var item in Attributes) {
				item.Attribute.DictionaryDefinition = dictionaries?.FirstOrDefault(d => d.Id == item.Attribute.DictionaryDefinitionId);
			}
		}

		/// <summary>
		/// Starts from the base result and overwrites its value by system attribute code. Built-in
		/// organization fields come straight from the DTO properties, the disabled flag goes to
		/// BitValue, and contacts and SLA contracts become lists of their ids.
		/// </summary>
		public override FormAttributeValueVM? ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper) {
			var x = (OrganizationDto)dto;
			var fav = base.ToFormAttributeValue(a, dto, mapper);
			if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationName) {
				fav.StringValue = x.Name;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationDescription) {
				fav.StringValue = x.Description;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationCode) {
				fav.StringValue = x.Code;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationNIP) {
				fav.StringValue = x.NIP;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationKRS) {
				fav.StringValue = x.KRS;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationREGON) {
				fav.StringValue = x.REGON;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationNationalIdNumber) {
				fav.StringValue = x.NationalIdNumber;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCity) {
				fav.StringValue = x.AddressCity;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressStreet) {
				fav.StringValue = x.AddressStreet;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressZipCode) {
				fav.StringValue = x.AddressZipCode;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationDisabled) {
				fav.BitValue = x.Disabled;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationContacts) {
				// For contacts here and SLA contracts below, a null collection leaves the base
				// value untouched instead of clearing it.
				if(x.Contacts != null) {
					fav.IdValueList = x.Contacts.Select(x => x.Id).ToList();
				}
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationSLAContracts) {
				if(x.SLAContracts != null) {
					fav.IdValueList = x.SLAContracts.Select(x => x.Id).ToList();
				}
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationExternalKey) {
				fav.StringValue = x.ExternalKey;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressPropertyNumber) {
				fav.StringValue = x.AddressPropertyNumber;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressApartmentNumber) {
				fav.StringValue = x.AddressApartmentNumber;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCommune) {
				fav.StringValue = x.AddressCommune;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressProvince) {
				fav.StringValue = x.AddressProvince;
			} else if(a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCounty) {
				fav.StringValue = x.AddressCounty;
			} else {
				// An attribute without a system mapping is looked up among the organization's
				// custom values by attribute id. With no match, every value field below is set to
				// null, which wipes whatever the base produced.
				var val = x.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
				fav.DateTimeValue = val?.DateTimeValue;
				fav.BitValue = val?.BitValue;
				fav.DictionaryValueId = val?.DictionaryValueId;
				fav.DictionaryValueIds = val?.DictionaryValueIds;
				// Narrowed to float, so numeric values needing more than float precision lose
				// digits here.
				fav.NumericValue = (float?)val?.NumericValue;
				fav.DecimalValue = val?.DecimalValue;
				fav.StringValue = val?.StringValue;
				fav.StringValueList = val?.StringValueList;
			}

			return fav;

		}
	}
}
