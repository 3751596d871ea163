/*
 * Entity tying a required user identity to an optional UserConditionalDataAccessGroup through a
 * nullable foreign key and its navigation property.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConcreteDataAccessGroup : BaseModel
{
    public Guid? UserConditionalDataAccessGroupId { get; set; }

    public UserConditionalDataAccessGroup UserConditionalDataAccessGroup { get; set; }

    public Guid UserIdentityId { get; set; }

    public UserIdentity UserIdentity { get; set; }
}
