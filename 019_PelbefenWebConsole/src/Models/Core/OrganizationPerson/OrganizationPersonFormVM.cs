/*
 * Builds the attribute-driven edit form for a person's membership in an organization and turns it
 * back into DTOs and commands. When loading, MapBaseData takes the ids from an
 * OrganizationPersonDto, and ToFormAttributeValue fills each system attribute from the matching
 * DTO field. When saving, GetOrganizationPersonDto walks the form's Attributes and writes those
 * values back. Both mappings cover the same ten system attribute codes, so a code added to one
 * side needs the same field on the other to survive a round trip. Every constructor passes the
 * same editable view path to the base class.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.Console.Models.Core.OrganizationPerson;

public class OrganizationPersonFormVM : ModalAttributeContentVM {
    public Guid OrganizationPersonId { get; set; }
    public Guid PersonId { get; set; }


    /// <summary>
    /// Nullable so that an unselected organization binds as null and fails the Required check,
    /// instead of posting Guid.Empty.
    /// </summary>
    [Display(Name = "Organization")]
    [Required(ErrorMessage = "Organization is required!")]
    public Guid? OrganizationId { get; set; }


    public OrganizationPersonFormVM() : base("OrganizationPerson/EditableOrganizationPersonView") {

    }

    public OrganizationPersonFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(attributeList, dictionaries, mapper, "OrganizationPerson/EditableOrganizationPersonView") {

    }


    public OrganizationPersonFormVM(List<FormAttributeDto> attributeList, BaseDto dto, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(attributeList, dto, dictionaries, mapper, "OrganizationPerson/EditableOrganizationPersonView") {

    }

    /// <summary>
    /// The DTO must be an OrganizationPersonDto, because any other BaseDto type makes the cast
    /// throw InvalidCastException. Only the three ids are copied here; the descriptive fields
    /// travel through the attributes.
    /// </summary>
    public override void MapBaseData(BaseDto dto) {
        var data = (OrganizationPersonDto)dto;
        OrganizationPersonId = data.Id;
        PersonId = data.PersonId;
        OrganizationId = data.OrganizationId;
    }

    /// <summary>
    /// Lets the base class build the value first, then overwrites it for the organization-person
    /// system attributes. Text codes get StringValue from the DTO, and the manager, structure and
    /// manager group codes get IdValue. Any other attribute keeps what the base produced. For
    /// example, an attribute with the Department code ends up with StringValue equal to
    /// data.Department.
    /// </summary>
    public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper) {
        var data = (OrganizationPersonDto)dto;

        var attributeValueVM = base.ToFormAttributeValue(a, dto, mapper);
        if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonJobtitle) {
            attributeValueVM.StringValue = data.JobTitle;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonDepartment) {
            attributeValueVM.StringValue = data.Department;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonLocation) {
            attributeValueVM.StringValue = data.Location;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCompany) {
            attributeValueVM.StringValue = data.Company;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCostCenter) {
            attributeValueVM.StringValue = data.CostCenter;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonManager) {
            attributeValueVM.IdValue = data.ManagerId;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonLocationStructure) {
            attributeValueVM.IdValue = data.LocationStructureId;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonOrganizationalStructure) {
            attributeValueVM.IdValue = data.OrganizationalStructureId;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonManagerGroup) {
            attributeValueVM.IdValue = data.ManagerGroupId;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCountry) {
            attributeValueVM.StringValue = data.Country;
        }
        return attributeValueVM;
    }

    /// <summary>
    /// Reverse of ToFormAttributeValue. A null OrganizationId becomes Guid.Empty through
    /// GetValueOrDefault. Fields whose attribute is absent from Attributes stay at their defaults.
    /// If two attributes carry the same code, the later one wins, because each match simply
    /// assigns.
    /// </summary>
    public OrganizationPersonDto GetOrganizationPersonDto() {
        var orgPersonDto = new OrganizationPersonDto() {
            Id = OrganizationPersonId,
            PersonId = PersonId,
            OrganizationId = OrganizationId.GetValueOrDefault()
        };

        foreach (var a in Attributes) {
            if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonJobtitle) {
                orgPersonDto.JobTitle = a.StringValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonDepartment) {
                orgPersonDto.Department = a.StringValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonLocation) {
                orgPersonDto.Location = a.StringValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCompany) {
                orgPersonDto.Company = a.StringValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCostCenter) {
                orgPersonDto.CostCenter = a.StringValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonManager) {
                orgPersonDto.ManagerId = a.IdValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonLocationStructure) {
                orgPersonDto.LocationStructureId = a.IdValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonOrganizationalStructure) {
                orgPersonDto.OrganizationalStructureId = a.IdValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonManagerGroup) {
                orgPersonDto.ManagerGroupId = a.IdValue;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCountry) {
                orgPersonDto.Country = a.StringValue;
            }
        }
        return orgPersonDto;
    }

    /// <summary>
    /// Carries only the organization and person ids. Job title, department and the other attribute
    /// fields are not part of this command.
    /// </summary>
    public CreateOrganizationPersonCommand GetCreateOrganizationPersonCommand() {
        var organizationPersonCmd = new CreateOrganizationPersonCommand() {
            OrganizationId = OrganizationId.GetValueOrDefault(),
            PersonId = PersonId,
        };
        return organizationPersonCmd;
    }

    /// <summary>
    /// Like the create command, but it also carries the record id. A null OrganizationId again
    /// becomes Guid.Empty.
    /// </summary>
    public UpdateOrganizationPersonCommand GetUpdateOrganizationPersonCommand() {
        var organizationPersonCmd = new UpdateOrganizationPersonCommand() {
            Id = OrganizationPersonId,
            OrganizationId = OrganizationId.GetValueOrDefault(),
            PersonId = PersonId
        };
        return organizationPersonCmd;
    }
}
