/*
 * Links a person to an organization, with optional placement in an organizational structure and a
 * location structure. It also holds free-text job fields and a manager given either as a person or
 * as a user group. Each link is kept both as an id and as a navigation property.
 * UpdateAttributeValue copies one system-attribute edit from a DTO into the matching property.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.Organizations;

public class OrganizationPerson : BaseModel, IAttributeModel
{
    public Guid? OrganizationId { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public Guid? LocationStructureId { get; set; }
    public Guid? PersonId { get; set; }
    public string? JobTitle { get; set; }
    public string? Department { get; set; }
    public string? Location { get; set; }
    public string? Company { get; set; }
    public string? CostCenter { get; set; }
    public string? Country { get; set; }

    //Properties
    public Organization Organization { get; set; }
    public OrganizationalStructure OrganizationalStructure { get; set; }
    public LocationStructure LocationStructure { get; set; }
    public Person Person { get; set; }
    public Guid? ManagerId { get; set; }
    public Person? Manager { get; set; }
    public Guid? ManagerGroupId { get; set; }
    public UserGroup? ManagerGroup { get; set; }

    /// <summary>
    /// Each new instance gets a fresh Guid, so the entity has an id before it is saved; assigning
    /// Id later overwrites it.
    /// </summary>
    public OrganizationPerson()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Only the system codes listed here have any effect. Any other code, including custom
    /// attributes, is ignored, because there is no default branch and this type has no
    /// AttributeValues collection. String cases copy StringValue and id cases copy IdValue.
    /// </summary>
    public void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a)
    {
        switch (attributeDefeinition.SystemAttributeCode)
        {
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonJobtitle:
                this.JobTitle = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonDepartment:
                Department = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonLocation:
                Location = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCompany:
                Company = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCostCenter:
                CostCenter = a.StringValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonManager:
                // Only ManagerId is set here, and the Manager navigation property keeps whatever
                // it already held. The structure and manager-group cases below behave the same
                // way.
                ManagerId = a.IdValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonLocationStructure:
                this.LocationStructureId = a.IdValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonOrganizationalStructure:
                this.OrganizationalStructureId = a.IdValue!;
                return;
            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonManagerGroup:
                this.ManagerGroupId = a.IdValue!;
                return;

            case var _ when attributeDefeinition.SystemAttributeCode == SystemAttributeCode.OrganizationPersonCountry:
                Country = a.StringValue!;
                return;
        }
    }
}
