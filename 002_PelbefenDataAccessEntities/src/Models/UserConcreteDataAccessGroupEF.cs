/*
 * Assigns a user identity to a conditional data-access group. UserIdentityId is required, while
 * the group key is nullable.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public class UserConcreteDataAccessGroupEF : HorizonEntityBase
{
    public Guid? UserConditionalDataAccessGroupId { get; set; }
    public Guid UserIdentityId { get; set; }

    public UserConditionalDataAccessGroupEF UserConditionalDataAccessGroup { get; set; }
    public UserIdentityEF UserIdentity { get; set; }
}
