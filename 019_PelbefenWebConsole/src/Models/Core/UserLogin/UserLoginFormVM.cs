/*
 * Modal view model carrying the data for the "UserLogins/UserLoginForm" view: the login being
 * edited, the identities to choose from, a default identity, the person and a return URL.
 */
using Pelbefen.Web.Console.Models.Core.UserIdentity;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public class UserLoginFormVM : ModalContentVM
{
	public UserLoginFormVM() : base("UserLogins/UserLoginForm")
	{

	}

	public UserLoginFormVM(UserIdentityVM defaultUserIdentity) : base("UserLogins/UserLoginForm")
	{
		DefaultUserIdentity = defaultUserIdentity;
	}

	public UserLoginVM? Login { get; set; }
	public List<UserIdentityVM>? UserIdentities { get; set; }
	public UserIdentityVM? DefaultUserIdentity { get; set; }
	public Guid? PersonId { get; set; }
	public string? ReturnUrl { get; set; }
}
