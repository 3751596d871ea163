/*
 * A node in an organization's tree of units, built on TreeStructure, with ParentId linking it to
 * its parent. Besides its name, number and owning organization, it can name a managing person or
 * user group. It can also carry directory-service identifiers and a domain controller, and point
 * to an agent configuration group. FromDto builds a new node from a create command and
 * AssignFromDto overwrites an existing one from an update command.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;

namespace Pelbefen.Domain.Entities.Organizations;

/// <summary>
/// Organization Structure <para/>
/// Struktura organizacyjna
/// </summary>
public class OrganizationalStructure : TreeStructure<OrganizationalStructure>, INameable, ICloneable
{
    /// <summary>
    /// Identyfikuje obiekt
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Pełna ścieżka identyfikacji jednosti, do raportowania
    /// </summary>
    public string FullPathName { get; set; }
    public string? Description { get; set; }

    /// <summary>
    /// Identyfikator w strukturze firmy
    /// </summary>
    public string? IdentificationNumber { get; set; }

    /// <summary>
    /// Jednostka organizacyjna: fizyczne i biuletynowe odseparowanie zasobów
    /// </summary>
    public Organization Organization { get; set; }

    /// <summary>
    /// Lista wyboru osób zarządzających
    /// </summary>
    public Person? ManagedBy { get; set; }

    /// <summary>
    /// Lista wyboru osób zarządzających
    /// </summary>
    public UserGroup? ManagedByUserGroup { get; set; }

    // Properties            
    public ICollection<OrganizationPerson>? OrganizationPerson { get; set; }
    public ICollection<ConfigurationOverride>? ConfigurationOverrides { get; set; }
    public string? DirectoryServiceDn { get; set; }
    public string? DirectoryServiceObjectId { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DomainController? DomainController { get; set; }
    public Guid OrganizationId { get; set; }
    public Guid? ManagedById { get; set; }
    public Guid? ManagedByUserGroupId { get; set; }
    public Guid? AgentConfigurationGroupId { get; set; }
    public ConfigurationGroup? AgentConfigurationGroup { get; set; }
    public List<Guid>? UserGroups { get; set; }
    public bool Disabled { get; set; }

    /// <summary>
    /// The id comes from the constructor, and FromDto relies on this because it does not set Id
    /// itself.
    /// </summary>
    public OrganizationalStructure()
    {
        this.Id = Guid.NewGuid();
    }

    /// <summary>
    /// The language code is ignored, so Name is returned for every language.
    /// </summary>
    public string GetName(LanguageCode languageCode)
    {
        return this.Name;
    }

    /// <summary>
    /// Only the command's fields are copied. FullPathName, the directory fields,
    /// AgentConfigurationGroupId and UserGroups stay at their defaults.
    /// </summary>
    public static OrganizationalStructure FromDto(CreateOrganizationalStructureCommand dto)
    {
        return new OrganizationalStructure
        {
            Name = dto.Name,
            Description = dto.Description,
            IdentificationNumber = dto.IdentificationNumber,
            ParentId = dto.ParentId,
            ManagedById = dto.ManagedById,
            ManagedByUserGroupId = dto.ManagedByUserGroupId,
            OrganizationId = dto.OrganizationId,
            Disabled = dto.Disabled
        };
    }

    /// <summary>
    /// Also overwrites Id with the command's id. Fields that are not in the command, such as
    /// FullPathName, keep their current values. Returns this instance for chaining.
    /// </summary>
    public OrganizationalStructure AssignFromDto(UpdateOrganizationalStructureCommand dto)
    {
        this.Id = dto.Id;
        this.Name = dto.Name;
        this.Description = dto.Description;
        this.IdentificationNumber = dto.IdentificationNumber;
        this.ParentId = dto.ParentId;
        this.ManagedById = dto.ManagedById;
        this.ManagedByUserGroupId = dto.ManagedByUserGroupId;
        this.OrganizationId = dto.OrganizationId;
        this.Disabled = dto.Disabled;

        return this;
    }

    /// <summary>
    /// The copy is shallow, so collections and referenced entities are shared with the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
