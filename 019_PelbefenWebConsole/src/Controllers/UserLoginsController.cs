/*
 * Backs the console's user-login screens: Kendo grid and list data, create and edit dialogs served
 * as partial views, a per-person panel of login blocks, and removal. Each action calls the
 * injected API clients, maps the DTOs to view models with AutoMapper, and returns either a partial
 * view or JSON. Form posts answer with an event-callback object: on failure it carries the form
 * re-rendered with its model errors, and on success it carries true, sometimes with an id. Roles
 * are written to the login's default identity in a separate call, made only after the login call
 * succeeds.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Models.Core.UserLogin;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.UserLogin.Queries;

namespace Pelbefen.Web.Console.Controllers;

[Authorize]
public class UserLoginsController : BaseHorizonController
{
	/// <summary>
	/// Set once in the constructor. The identity client serves both the identity lookups and the
	/// role assignment after create and edit.
	/// </summary>
	private UserLoginClient loginClient;
	private UserIdentityClient identityClient;
	private PersonClient personClient;

	public UserLoginsController(
		ApiContext apiContext,
		UserLoginClient loginClient,
		UserIdentityClient identityClient,
		PersonClient personClient,
		NotificationService notificationService,
		IMapper mapper) : base(apiContext, notificationService, mapper)
	{
		this.loginClient = loginClient;
		this.identityClient = identityClient;
		this.personClient = personClient;
	}

	[AuthorizePolice(PermissionCode.AccessToPreviewUserLoginList)]
	public async Task<IActionResult> Index(Guid? viewDefinitionId = null)
	{
		var gridReport = new UserLoginGridVM();
		await gridReport.Initialize(apiContext);
		return await GridResult(gridReport, viewDefinitionId);
	}

	[MarkedAsSecured("User only in UserLogins/Index", PermissionCode.AccessToPreviewUserLoginList)]
	[HttpPost]
	[AuthorizePolice(PermissionCode.AccessToPreviewUserLoginList)]
	public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
	{
		// Every login is loaded with its default identity and domain controller, and Kendo paging,
		// sorting and filtering are then applied in memory by ToDataSourceResult.
		var dtos = await loginClient.WithDefaultUserIdentity().WithDomainController().GetAllAsync();
		var result = mapper.Map<List<UserLoginVM>>(dtos);
		return Json(result.ToDataSourceResult(request));
	}

	[AuthorizePolice(PermissionCode.AccessToPreviewUserLoginList)]
	public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request)
	{
		// The current HTTP request is handed to the client, and the bound request parameter is not
		// read in this action.
		var response = await loginClient.GetAllForGrid(Request);

		var result = response.ToDataSourceResult(dto =>
		new UserLoginGridInlineVM(dto));


		return Json(result);
	}

	[MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
	public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request, Guid? personId = null)
	{
		// The attribute declares no permission, so the check happens here. A caller needs either
		// the preview permission or the edit permission, and otherwise gets a 403 with a null
		// body.
		if (!User.HasPermission(PermissionCode.AccessToPreviewUserLoginList)
			&& !User.HasPermission(PermissionCode.PossibilityToEditUserLogin))
		{
			return new JsonResult(null) { StatusCode = (int)System.Net.HttpStatusCode.Forbidden };
		}
		var response = await loginClient.GetAllForList(Request, personId);

		var result = response.ToDataSourceResult(dto =>
		new UserLoginListInlineVM(dto));

		return Json(result);
	}

	[MarkedAsNotSecured("Probably not used", SecurityRisk.Medium)]
	public async Task<List<UserLoginVM>> GetAll()
	{
		var dtos = await loginClient.WithDefaultUserIdentity().GetAllAsync();
		return mapper.Map<List<UserLoginVM>>(dtos);
	}

	[AuthorizePolice(PermissionCode.PossibilityToEditUserLogin)]
	public async Task<IActionResult> Create(Guid? personId)
	{
		var loginVM = new UserLoginVM();

		// A single identity, for example a person who has exactly one, is preselected by copying
		// its Id into UserIdentitiesIds. With zero or several identities, nothing is preselected.
		var identities = await GetIdentitiesAsync(personId);
		if (identities.Count == 1)
		{
			loginVM.UserIdentitiesIds = new List<Guid>();
			identities.ForEach(identityVM => loginVM.UserIdentitiesIds.Add(identityVM.Id.Value));
		}

		// The default identity starts as a placeholder named "#Default". PersonId travels with the
		// form so the post can reload the same identity list.
		var loginFormVM = new UserLoginFormVM(new()
		{
			Name = "#Default"
		})
		{
			Login = loginVM,
			UserIdentities = identities,
			PersonId = personId
		};
		return PartialView(loginFormVM);
	}

	[HttpPost]
	[AuthorizePolice(PermissionCode.PossibilityToEditUserLogin)]
	public async Task<IActionResult> Create(UserLoginFormVM loginFormVM)
	{
		try
		{
			// The identities are reloaded before validation so every re-render below, whether for
			// invalid input, a rejected command or an exception, has the list to show.
			loginFormVM.UserIdentities = await GetIdentitiesAsync(loginFormVM.PersonId);

			if (ModelState.IsValid)
			{
				var command = mapper.Map<Web.DTO.Core.UserLogin.Commands.CreateUserLoginCommand>(loginFormVM.Login);
				// The default identity is mapped onto the command only when the form posted one.
				if (loginFormVM.DefaultUserIdentity != null)
				{
					command.DefaultUserIdentity = mapper.Map<Web.DTO.Core.UserIdentity.UserIdentityForCreationDto>(loginFormVM.DefaultUserIdentity);
				}

				var response = await loginClient.CreateAsync(command);
				if (!response.IsSuccess)
				{
					// Each message the server returns is stored under its field name, so the
					// re-rendered form shows it next to the matching input.
					foreach (var msg in response.Metadata.Messages)
					{
						ModelState.AddModelError(msg.Field, msg.Message);
					}
					var viewString = await this.RenderViewAsync("Create", loginFormVM);
					return Json(new EventCallbackResult<bool, string>(false, viewString));
				}
				else
				{
					var id = response.Content.Id;

					// The created login is read back to get its DefaultUserIdentityId, which is
					// the identity that receives the chosen roles.
					var login = await loginClient.GetAsync(response.Content.Id);

					// Assign roles to default identity
					await identityClient.AssignRoles(new()
					{
						UserIdentityId = login.DefaultUserIdentityId.GetValueOrDefault(),
						RoleIds = loginFormVM.Login.Roles
					});

					// On success the client gets true and the new login's id.
					return Json(new EventCallbackResponseList<bool, Guid>(true, id));
				}
			}
			else
			{
				var viewString = await this.RenderViewAsync("Create", loginFormVM);
				return Json(new EventCallbackResult<bool, string>(false, viewString));
			}
		}
		catch (Exception ex)
		{
			// Any exception becomes a form-wide error and yields the same failure shape as invalid
			// input.
			ModelState.AddModelError("", ex.Message);
			var viewString = await this.RenderViewAsync("Create", loginFormVM);
			return Json(new EventCallbackResult<bool, string>(false, viewString));
		}
	}

	[AuthorizePolice(PermissionCode.PossibilityToEditUserLogin)]

	public async Task<IActionResult> Edit(Guid id, Guid? personId)
	{
		var mapper = this.mapper;
		var dto = await loginClient.WithDefaultUserIdentity().WithRoles().GetAsync(id);
		var loginVM = mapper.Map<UserLoginVM>(dto);

		// These identities include their person. When no personId is passed, it is taken from the
		// identity matching the login's default identity.
		var identities = await identityClient.WithPerson().GetAllForLoginAsync(id);

		if (personId == null)
		{
			personId = identities.FirstOrDefault(x => x.Id == loginVM.DefaultUserIdentityId).Person.Id;
		}

		foreach (var identiy in identities)
		{
			loginVM.UserIdentitiesIds.Add(identiy.Id);
		}

		// The default identity is rebuilt from the stored login, so the post knows which identity
		// the roles belong to.
		var loginFormVM = new UserLoginFormVM
		{
			Login = loginVM,
			DefaultUserIdentity = new()
			{
				Id = loginVM.DefaultUserIdentityId,
				Name = loginVM.DefaultUserIdentityName,
				PersonId = personId
			},
			PersonId = personId
		};

		return PartialView(loginFormVM);
	}

	[HttpPost]
	[AuthorizePolice(PermissionCode.PossibilityToEditUserLogin)]
	public async Task<IActionResult> Edit(UserLoginFormVM loginFormVM)
	{
		try
		{
			loginFormVM.UserIdentities = await GetIdentitiesAsync(loginFormVM.PersonId);

			if (ModelState.IsValid)
			{
				var command = mapper.Map<Web.DTO.Core.UserLogin.Commands.UpdateUserLoginCommand>(loginFormVM.Login);
				// Login.Id must be present, because its Value is read to address the update.
				var response = await loginClient.UpdateAsync(command, loginFormVM.Login.Id.Value);
				if (!response.IsSuccess)
				{
					foreach (var msg in response.Metadata.Messages)
					{
						ModelState.AddModelError(msg.Field, msg.Message);
					}
					var viewString = await this.RenderViewAsync("Edit", loginFormVM);
					return Json(new EventCallbackResult<bool, string>(false, viewString));
				}
				else
				{
					// Assign roles to default identity
					await identityClient.AssignRoles(new()
					{
						UserIdentityId = loginFormVM.DefaultUserIdentity.Id.Value,
						RoleIds = loginFormVM.Login.Roles
					});

					// Unlike create, success returns only true, since the login's id is already
					// known.
					return Json(new EventCallbackResult<bool>(true));
				}
			}
			else
			{
				var viewString = await this.RenderViewAsync("Edit", loginFormVM);
				return Json(new EventCallbackResult<bool, string>(false, viewString));
			}
		}
		catch (Exception ex)
		{
			ModelState.AddModelError("", ex.Message);
			var viewString = await this.RenderViewAsync("Edit", loginFormVM);
			return Json(new EventCallbackResult<bool, string>(false, viewString));
		}
	}

	[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium, PermissionCode.AccessToPreviewUserLoginList)]
	public async Task<IActionResult> GetUserLoginMiniBlocksPanelView(Guid personId)
	{
		// Each login's role ids are resolved against the full role list. If a login holds roles B
		// and A and the list is ordered A, B, then RolesFormatted reads "A,B" with names in list
		// order, and AssignedRoles holds the same roles as id-name pairs. A login with no roles
		// gets an empty string and an empty list.
		var opLogins = await loginClient.WithDefaultUserIdentity().WithRoles().GetAllForPersonAsync(personId);
		var model = mapper.Map<List<UserLoginWithConditionalGroupsVM>>(opLogins);

		var allRoles = await apiContext.Roles.GetAllAsync();
		model.ForEach(x =>
		{
			x.RolesFormatted = x.Roles?.Any() == true ? string.Join(",", allRoles.Where(r => x.Roles.Contains(r.Id)).Select(a => a.Name)) : string.Empty;
			x.AssignedRoles = allRoles.Where(r => x.Roles?.Contains(r.Id) ?? false).Select(r => new UserLoginRoleVM(r.Id, r.Name)).ToList();
		});

		var opUserGroups = await apiContext.UserGroupClient.WithDefaultRole().GetAllForUserAsync(personId);
		var userGroups = mapper.Map<List<UserGroupVM>>(opUserGroups);
		// Group roles come from the person's user groups, are built once, and the same list
		// instance is assigned to every login.
		var groupRoles = UserLoginWithConditionalGroupsVM.BuildGroupRoles(userGroups);

		model.ForEach(x =>
		{
			x.GroupRoles = groupRoles;
		});
		// Populate conditional groups for each login (match login default identity to person's identity)
		var op = await apiContext.Persons.WithUserIdentity().GetAsync(personId);
		if (op.UserIdentity != null)
		{
			foreach (var identity in op.UserIdentity)
			{
				// There is one call per identity of the person. Groups are attached only to the
				// login whose default identity is that identity, so results for other identities
				// are discarded, and logins with no match keep their mapped value.
				var opConditionals = await apiContext.UserConditionalGroupClient.GetAllForUserIdentityAsync(identity.Id);
				var conditionals = mapper.Map<List<UserConditionalGroupVM>>(opConditionals);
				var login = model.FirstOrDefault(x => x.DefaultUserIdentityId == identity.Id);
				if (login is not null)
				{
					login.ConditionalGroups = conditionals;
				}
			}
		}

		return PartialView("../Partial/UserLogins/UserLoginMiniBlocksPanelView", model);
	}

	[AuthorizePolice(PermissionCode.PossibilityToRemoveUserLogin)]
	public async Task<IActionResult> Remove(Guid id)
	{
		var response = await loginClient.RemoveAsync(id);
		// The response is cast to a status code. Anything other than 204 becomes a 400.
		if ((System.Net.HttpStatusCode)response != System.Net.HttpStatusCode.NoContent) return this.BadRequest();
		return NoContent();
	}

	#region Helpers
	private async Task<List<UserIdentityVM>> GetIdentitiesAsync(Guid? personId)
	{
		// With no personId every identity is loaded, and otherwise only that person's identities.
		var identitiesDtos = personId == null ? await identityClient.WithPerson().GetAllAsync() : await identityClient.WithPerson().GetAllForPersonAsync(personId.Value);
		var identities = mapper.Map<List<UserIdentityVM>>(identitiesDtos);
		return identities;
	}

	[AuthorizePolice(PermissionCode.PossibilityToEditUserLogin)]
	public IActionResult SelectUserLogin(Guid? personId)
	{
		// GetValueOrDefault ensures the view model always receives a Guid, even when personId is
		// absent.
		return PartialView(new SelectUserLoginForEditVM(personId.GetValueOrDefault()));
	}

	[HttpPost]
	[AuthorizePolice(PermissionCode.PossibilityToEditUserLogin)]
	public async Task<IActionResult> SelectUserLogin(SelectUserLoginForEditVM model)
	{
		// Only validation happens here and nothing is saved. The selected login id is returned to
		// the caller as it was posted.
		if (!ModelState.IsValid)
		{
			var viewString = await this.RenderViewAsync("SelectUserLogin", model);
			return Json(new EventCallbackResult<bool, string>(false, viewString));
		}

		return Json(new EventCallbackResponseList<bool, Guid?>(true, model.SelectedUserLoginId));
	}
	#endregion
}
