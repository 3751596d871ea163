/*
 * Entity linking a required user identity to an optional UserConditionalGroup by a nullable
 * foreign key plus a navigation property.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConcreteGroup : BaseModel
{
    public Guid? UserConditionalGroupId { get; set; }

    public UserConditionalGroup UserConditionalGroup { get; set; }

    public Guid UserIdentityId { get; set; }

    public UserIdentity UserIdentity { get; set; }
}
