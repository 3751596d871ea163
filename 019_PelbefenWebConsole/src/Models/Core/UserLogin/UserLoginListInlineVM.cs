/*
 * Minimal list row holding a user login's Id and Username, copied from the matching transfer
 * object by the second constructor.
 */
using Pelbefen.Web.DTO.Core.UserLogin;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public class UserLoginListInlineVM
{

    public UserLoginListInlineVM()
    {

    }

    public UserLoginListInlineVM(UserLoginListInlineDto dto)
    {
        Id = dto.Id;
        Username = dto.Username;
    }

    public Guid? Id { get; set; }
    public string Username { get; set; }

}
