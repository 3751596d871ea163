/*
 * A cookie authentication ticket store that can also remove the stored sessions of a person by id.
 */
using Microsoft.AspNetCore.Authentication.Cookies;

namespace Pelbefen.Web.Console.Helpers
{
  public interface IUserSessionTicketStore : ITicketStore
  {
    Task RemoveByUserId(Guid personId);
  }
}
