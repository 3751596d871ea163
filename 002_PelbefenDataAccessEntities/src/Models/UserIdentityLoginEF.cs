/*
 * Join entity linking a user identity to a user login. Both keys are required, and each side lists
 * these rows in UserIdentityLogin.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public class UserIdentityLoginEF : HorizonEntityBase
{
    public Guid UserIdentityId { get; set; }
    public Guid UserLoginId { get; set; }

    public UserIdentityEF UserIdentity { get; set; }
    public UserLoginEF UserLogin { get; set; }
}
