/*
 * Assigns a user identity to a conditional user group. UserIdentityId is required, while
 * UserConditionalGroupId is nullable.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public class UserConcreteGroupEF : HorizonEntityBase
{
    public Guid? UserConditionalGroupId { get; set; }
    public Guid UserIdentityId { get; set; }

    public UserConditionalGroupEF UserConditionalGroup { get; set; }
    public UserIdentityEF UserIdentity { get; set; }
}
