/*
 * Builds the contact edit form for the "Contacts/EditableContactView" partial from form attribute
 * definitions, dictionaries and, when editing, a ContactDto. MapBaseData and ToFormAttributeValue
 * override members of ModalAttributeContentVM and receive the DTO as BaseDto. Both cast it to
 * ContactDto, so any other DTO type throws InvalidCastException. Built-in contact fields are
 * matched by system attribute code and copied into StringValue. Every other attribute is read from
 * the contact's AttributeValues list. ContactListInlineVM is a separate id-and-name projection of
 * ContactListInlineDto.
 */
using Microsoft.AspNetCore.Mvc.Rendering;

using AutoMapper;

using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.FormAttribute;




using Pelbefen.Web.DTO.CMDB.AttributeDefinition;


using AttributeValue = Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueDto;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class ContactFormVM : ModalAttributeContentVM
    {
        public Guid? ContactId { get; set; }

        /// <summary>
        /// Defaults to false, so the organization picker stays hidden unless a caller turns it on.
        /// </summary>
        public bool ShowOrganizationSelection { get; set; } = false;

        [Display(Name = "Organization")]

        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// Parameterless constructor only fixes the partial view name and loads no attributes.
        /// </summary>
        public ContactFormVM() : base("Contacts/EditableContactView")
        {
        }

        /// <summary>
        /// Form for a new contact: attributes and dictionaries only, with no ContactDto to read
        /// values from.
        /// </summary>
        public ContactFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(attributeList, dictionaries, mapper, "Contacts/EditableContactView")
        {

        }
        /// <summary>
        /// Form for an existing contact, whose ContactDto supplies the values for each attribute.
        /// </summary>
        public ContactFormVM(List<FormAttributeDto> attributeList, ContactDto contact, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(attributeList, contact, dictionaries, mapper, "Contacts/EditableContactView")
        {
        }

        /// <summary>
        /// Only the contact's Id is copied; all other fields reach the form through
        /// ToFormAttributeValue.
        /// </summary>
        public override void MapBaseData(BaseDto dto)
        {
            ContactDto dt = (ContactDto)dto;
            this.ContactId = dt.Id;
        }


        public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper)
        {
            ContactDto dt = (ContactDto)dto;
            // The base result is built first, and the branches below only overwrite value fields
            // on it.
            FormAttributeValueVM attributeValue = base.ToFormAttributeValue(a, dto, mapper);
            // Codes are tested in order and any unlisted system code falls through to the
            // custom-attribute lookup. For example, ContactEmailAddress sets StringValue to
            // dt.EmailAddress and leaves every other value field as the base call set it.
            if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactName)
            {
                attributeValue.StringValue = dt.Name;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactEmailAddress)
            {
                attributeValue.StringValue = dt.EmailAddress;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactMobilePhone)
            {
                attributeValue.StringValue = dt.MobilePhone;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactStationaryPhone)
            {
                attributeValue.StringValue = dt.StationaryPhone;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactAddressCity)
            {
                attributeValue.StringValue = dt.AddressCity;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactAddressStreet)
            {
                attributeValue.StringValue = dt.AddressStreet;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactAddressZipCode)
            {
                attributeValue.StringValue = dt.AddressZipCode;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactAddressProvince)
            {
                attributeValue.StringValue = dt.AddressProvince;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactAddressCountry)
            {
                attributeValue.StringValue = dt.AddressCountry;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactDescription)
            {
                attributeValue.StringValue = dt.Description;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactFaxNumber)
            {
                attributeValue.StringValue = dt.FaxNumber;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactWWWAddress)
            {
                attributeValue.StringValue = dt.WWWAddress;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.ContactExternalKey)
            {
                attributeValue.StringValue = dt.ExternalKey;
            }
            else
            {
                // Takes the first value whose AttributeId matches, so later duplicates are
                // ignored. With no match, value is null and every field below is set to null,
                // replacing whatever the base call put there.
                AttributeValueDto? value = dt.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
                attributeValue.DateTimeValue = value?.DateTimeValue;
                attributeValue.BitValue = value?.BitValue;
                attributeValue.DictionaryValueId = value?.DictionaryValueId;
                attributeValue.DictionaryValueIds = value?.DictionaryValueIds;
                // The form holds NumericValue as float?, so the DTO value is converted with an
                // explicit cast.
                attributeValue.NumericValue = (float?)value?.NumericValue;
                attributeValue.StringValue = value?.StringValue;
                attributeValue.StringValueList = value?.StringValueList;
                attributeValue.DecimalValue = value?.DecimalValue;
            }
            return attributeValue;
        }

    }
    /// <summary>
    /// Minimal contact reference for inline lists, copying only Id and Name from the DTO.
    /// </summary>
    public class ContactListInlineVM
    {
        public ContactListInlineVM(ContactListInlineDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
        }

        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
