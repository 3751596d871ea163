/*
 * Creates a login for an existing person by building a new identity tied to that person with one
 * role, then a login that has this identity as its default. Both are added through their
 * repositories, and the person's UserLogins is then set to the new username.
 */
namespace Pelbefen.BusinessLogic.Services.Core;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Core.UserLogin;

public class UserLoginService
{
	private readonly DAOContext context;

	public UserLoginService(DAOContext context)
	{
		this.context = context;
	}

	public async Task AddAsync(Person person, UserLoginForManipulationDto dto)
	{
		// If dto.Roles is empty, FirstOrDefault yields Guid.Empty, which is still passed on as the
		// identity's single role.
		var newUserIdentity = this.GetNewUserIdentity(person, dto.Roles.FirstOrDefault());
		var newUserLogin = this.GetNewUserLogin(dto, newUserIdentity);
		await this.context.UserIdentityRepository.AddAsync(newUserIdentity);
		await this.context.UserLoginRepository.AddAsync(newUserLogin);
		person.UserLogins = newUserLogin.Username;
	}

	private UserIdentity GetNewUserIdentity(Person p, Guid roleId)
	{
		var userIdentity = new UserIdentity
		{
			Id = Guid.NewGuid(),
			Name = "#Default",
			Person = p,
			PersonId = p.Id,
		};
		userIdentity.UpdateRoles(new List<Guid>() { roleId });
		return userIdentity;
	}

	private UserLogin GetNewUserLogin(UserLoginForManipulationDto dto, UserIdentity i)
	{
		var userLogin = new UserLogin
		{
			Id = Guid.NewGuid(),
			DralaDexId = this.context.DralaDexId,
			CreatedDate = DateTime.Now,
			UpdatedDate = DateTime.Now,
			Username = dto.Username,
			ProviderName = dto.ProviderName,
			Disabled = dto.Disabled,
		};
		if (dto.IsPasswordAutomaticallyGenerated)
		{
			userLogin.SetAutomaticallyGeneratedPassword();
		}
		else
		{
			userLogin.SetPassword(dto.Password);
		}

		if (dto.Username.Contains("@"))
		{
			userLogin.EmailAddress = dto.Username;
		}

		userLogin.DefaultUserIdentityId = i.Id;
		userLogin.UserIdentity = new List<UserIdentity>();
		userLogin.UserIdentity.Add(i);
		return userLogin;
	}
}
