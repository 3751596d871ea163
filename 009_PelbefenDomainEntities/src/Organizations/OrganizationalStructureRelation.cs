/*
 * Records that a user group is tied to an organizational structure node, with a creation time and
 * an optional context id. Create fills both ids, a new Guid and the current UTC time, while the
 * parameterless constructor leaves all of them unset.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Organizations;

public class OrganizationalStructureRelation : BaseModel
{
    public Guid? OrganizationalStructureId { get; set; }
    public Guid? UserGroupId { get; set; }
    public DateTime? CreatedDate { get; set; }

    public Guid? OrganizationalStructureRelationContextId { get; set; }

    public OrganizationalStructureRelation()
    {
    }

    public static OrganizationalStructureRelation Create(Guid organizationalStructureId, Guid userGroupId)
    {
        return new OrganizationalStructureRelation
        {
            Id = Guid.NewGuid(),
            OrganizationalStructureId = organizationalStructureId,
            UserGroupId = userGroupId,
            CreatedDate = DateTime.UtcNow,
        };
    }
}
