/*
 * Serves the role-management pages and their JSON endpoints. It lists roles for grids, creates and
 * edits roles through popup forms, builds the permission tree for a role's details page and saves
 * a role's granted permissions. Every read and write goes through apiContext to a remote API, and
 * AutoMapper turns the returned DTOs into view models. On the view model a role kind is one
 * nullable enum, while the commands carry three booleans; GetRoleKind and the command builders
 * convert between the two. Details and AssignPermissions both read the
 * GetCheckApiClientPermissions setting, so the API-client permission tree is shown and saved
 * consistently.
 */
using AutoMapper;
using Flurl;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.Console.Models.Core.Permission;
using static Pelbefen.Shared.PermissionCode;
using Pelbefen.Web.Console.Services;
using System.Net;
using Microsoft.AspNetCore.Mvc.Localization;
using Newtonsoft.Json;
using System;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using Pelbefen.Web.DTO.CMDB.Role.Commands;
using Pelbefen.Web.DTO.CMDB.Permission.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Permission;

namespace Pelbefen.Web.Console.Controllers
{
	public class RolesController : BaseHorizonController
	{
		/// <summary>
		/// Handed to permission view models so that their display names can be localized.
		/// </summary>
		private readonly IHtmlLocalizer<SharedResource> _sharedLocalizer;
		/// <summary>
		/// Used only for the text of the notification after permissions are saved.
		/// </summary>
		private readonly IStringLocalizer<RolesController> _localizer;

		public RolesController(
			ApiContext apiContext,
			IStringLocalizer<RolesController> localizer,
			IHtmlLocalizer<SharedResource> sharedLocalizer,
			NotificationService notificationService,
			IMapper mapper)
			: base(apiContext, notificationService, mapper)
		{
			_sharedLocalizer = sharedLocalizer;
			_localizer = localizer;
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewRoleList)]
		public Task<IActionResult> Index(Guid? viewDefinitionId = null)
			=> GridResult<RoleGridVM>(new RoleGridVM(User), viewDefinitionId);

		[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			// Fetches every role with its permissions, then lets ToDataSourceResult apply the
			// grid's paging, sorting and filtering in memory.
			var roles = await apiContext.Roles.WithPermissions().GetAllAsync();
			var models = mapper.Map<List<RoleVM>>(roles);
			return Json(models.ToDataSourceResult(request));
		}

		[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
		public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request)
		{
			// Same as All, but without WithPermissions, for lists that need only the roles
			// themselves.
			var roles = await this.apiContext.Roles.GetAllAsync();
			var models = this.mapper.Map<List<RoleVM>>(roles);
			return this.Json(models.ToDataSourceResult(request));
		}

		[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
		public async Task<JsonResult> GetAll()
		{
			var roles = await this.apiContext.Roles.WithPermissions().GetAllAsync();
			var models = this.mapper.Map<List<RoleVM>>(roles);
			// Returns a plain array rather than a data-source envelope.
			return this.Json(models);
		}

		// GET: Roles/Create
		[AuthorizePolice(PermissionCode.PossibilityToAddRole)]
		public IActionResult Create()
		{
			var model = new RolePageVM();
			// Gives the new form a fresh id; the POST below builds the command without it.
			model.Role.Id = Guid.NewGuid();
			return this.PartialView("Create", model);
		}

		// POST: Roles/Create
		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToAddRole)]
		public async Task<ActionResult> Create(RolePageVM model)
		{
			// On failure the form is re-rendered and sent back inside JSON, so the client can swap
			// the popup's content instead of navigating.
			if (!this.ModelState.IsValid)
			{
				var html = await this.RenderViewAsync(nameof(Create), model, true);
				return this.Json(new
				{
					success = false,
					html,
				});
			}

			try
			{
				// RoleKind becomes three flags with at most one true; a null kind sets all three
				// to false.
				var command = new CreateRoleCommand()
				{
					Name = model.Role.Name,
					Description = model.Role.Description,
					IsAgentServiceDesk = model.Role.RoleKind == UserRoleKind.AgentServiceDesk,
					IsAgentManagement = model.Role.RoleKind == UserRoleKind.AgentManagement,
					BusinessApprover = model.Role.RoleKind == UserRoleKind.BusinessApprover,
				};
				await this.apiContext.Roles.CreateAsync(command);
			}
			catch (Exception ex)
			{
				// An API error appears as a form-level message in the re-rendered view, with the
				// same JSON shape as a validation failure.
				ModelState.AddModelError("", ex.Message);
				var html = await this.RenderViewAsync(nameof(Create), model, true);
				return this.Json(new
				{
					success = false,
					html,
				});
			}

			return Json(new { success = true });
		}

		// GET: Roles/Details/5

		[AuthorizePolice(PermissionCode.AccessToPreviewRoleList)]
		public async Task<ActionResult> Details(Guid id)
		{
			// Read first because it decides whether the API permission tree is built and whether
			// it joins the checked and sprite passes.
			var checkApiClientPermissions = await this.apiContext.Configuration.GetCheckApiClientPermissions();

			RolePageVM model = new();
			var role = await this.apiContext.Roles.WithPermissions().GetAsync(id);
			model.Role = this.mapper.Map<RoleVM>(role);
			model.Role.RoleKind = GetRoleKind(model.Role);	

			List<PermissionDto> perms = await this.apiContext.Permissions.WithChildren().GetAllAsync();
			var availablePermissions = this.mapper.Map<List<PermissionVM>>(perms);
			// Sorting by Code before picking roots (ParentId null) means the roots are visited in
			// code order; roots whose code is neither 1 nor 999999 are dropped.
			availablePermissions = availablePermissions.OrderBy(x => x.Code).ToList();
			var filterPerms = availablePermissions.Where(x => x.ParentId == null).ToList();
			foreach (var perm in filterPerms)
			{
				if (perm.Code == 1)
				{
					// Sets the localizer on every node of the subtree before GetTreeViewItemModel
					// builds the item.
					perm.Traverse(x => x.Localizer = this._sharedLocalizer);
					TreeViewItemModel item = perm?.GetTreeViewItemModel();
					model.AvalaiblePermissions.Add(item);
				}
				else if (perm.Code == 999999 && checkApiClientPermissions)
				{
					// In the API tree, children at every level are sorted by DisplayName instead
					// of by code.
					perm.Traverse(x =>
					{
						x.Children = x.Children.OrderBy(a => a.DisplayName).ToList();
					});
					TreeViewItemModel item = perm?.GetTreeViewItemModel();
					model.AvalaibleApiPermissions.Add(item);
				}
			}
			// Concat builds a new list but keeps the same item objects, so the flags set below
			// still reach both lists on the model.
			var all = model.AvalaiblePermissions;
			if (checkApiClientPermissions)
				all = all.Concat(model.AvalaibleApiPermissions).ToList();
			foreach (var item in all.SelectRecursive(x => x.Items))
			{
				item.Expanded = true;
				// Matches on the string form of each permission Guid against the tree item's
				// string Id.
				item.Checked = model.Role.RolePermissions.Any(x => x.PermissionId.ToString() == item.Id);
			}
			// Runs as a second pass so every Checked value is set first; a node with any checked
			// direct child gets "open", and a leaf (no Items) always gets "lock".
			foreach (TreeViewItemModel item in all.SelectRecursive(x => x.Items))
				item.SpriteCssClass = item.Items.Any(item => item.Checked) ? "open" : "lock";
			return this.View(nameof(Details), model);

		}

		// GET: Roles/Edit/5
		[AuthorizePolice(PermissionCode.PossibilityToEditRole)]
		public async Task<ActionResult> Edit(Guid id)
		{
			RolePageVM model = new();
			var role = await this.apiContext.Roles.WithPermissions().GetAsync(id);
			model.Role = this.mapper.Map<RoleVM>(role);
			model.Role.RoleKind = GetRoleKind(model.Role);
			return this.PartialView(nameof(Edit), model);
		}

		/// <summary>
		/// If several flags are true, the first one in this order wins, e.g. AgentServiceDesk over
		/// BusinessApprover.
		/// </summary>
		private static UserRoleKind? GetRoleKind(RoleVM role)
		{
			if (role.IsAgentServiceDesk)
				return UserRoleKind.AgentServiceDesk;
			else if (role.IsAgentManagement)
				return UserRoleKind.AgentManagement;
			else if (role.BusinessApprover)
				return UserRoleKind.BusinessApprover;
			return null;
		}

		// POST: Roles/Edit/5
		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToEditRole)]
		public async Task<IActionResult> Edit(RolePageVM model)
		{
			if (!this.ModelState.IsValid)
			{
				var html = await this.RenderViewAsync(nameof(Edit), model, true);
				return this.Json(new
				{
					success = false,
					html,
				});
			}
			try
			{
				var command = new UpdateRoleCommand()
				{
					Id = model.Role.Id,
					Name = model.Role.Name,
					Description = model.Role.Description,
					IsAgentServiceDesk = model.Role.RoleKind == UserRoleKind.AgentServiceDesk,
					IsAgentManagement = model.Role.RoleKind == UserRoleKind.AgentManagement,
					BusinessApprover = model.Role.RoleKind == UserRoleKind.BusinessApprover,
				};
				// The id is sent both inside the command and as the route argument.
				await this.apiContext.Roles.UpdateAsync(command, command.Id);
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				var html = await this.RenderViewAsync(nameof(Edit), model, true);
				return this.Json(new
				{
					success = false,
					html,
				});
			}

			return Json(new { success = true });

		}

		[AuthorizePolice(PermissionCode.PossibilityToEditRolePermissions)]
		[DisableRequestSizeLimit]

		[RequestFormLimits(MultipartBodyLengthLimit = 400_000_000, ValueCountLimit = 100_000, ValueLengthLimit = 400_000_000)]

		public async Task<IActionResult> AssignPermissions(Guid roleId, List<Guid> grantedPermissions, bool skipApiPermissions = false)
		{

			var checkApiClientPermissions = await apiContext.Configuration.GetCheckApiClientPermissions();
			// When the API tree was not shown, or the caller asks to skip it, the role's current
			// permissions with Code >= 999999 are added back, so they still go into the granted
			// list sent to the API.
			if (!checkApiClientPermissions || skipApiPermissions)
			{
				var assignedApiPermissions = (await this.apiContext.Roles.WithPermissionPermissions().GetAsync(roleId)).RolePermissions.Where(x => x.Permission.Code >= 999999).Select(x => x.PermissionId).ToList();
				grantedPermissions.AddRange(assignedApiPermissions);
			}
			// Each id becomes a Grant entry; an empty list yields a command with no permissions.
			var model = new Pelbefen.Web.DTO.Core.Role.Commands.AssignPermissionsToRoleCommand()
			{
				RoleId = roleId,
				RolePermissions = grantedPermissions
				.Select(permissionId => new Pelbefen.Web.DTO.Core.Role.RolePermissionDto
				{
					PermissionId = permissionId,
					PermissionType = Pelbefen.Web.DTO.Core.Role.RolePermissionTypeDto.Grant
				})
				.ToList()
			};
			await this.apiContext.Roles.AssignPermissions(model);
			// The role is fetched after the assignment only to put its name into the "{0}"
			// placeholder of the notification.
			var role = this.apiContext.Roles.GetAsync(roleId);
			await Notify(_localizer["Saved permissions to role {0}."].Value.Replace("{0}", role.Result.Name));
			return this.NoContent();
		}


		[AuthorizePolice(PermissionCode.PossibilityToRemoveRole)]
		public async Task<IActionResult> Remove(Guid id)
		{

			var response = await this.apiContext.Roles.RemoveAsync(id);
			// Only 204 No Content counts as success; any other status gives a bare 400.
			if (response != System.Net.HttpStatusCode.NoContent)
			{
				return this.BadRequest();
			}
			return this.NoContent();
		}

		[MarkedAsNotSecured("Unused?", SecurityRisk.Medium)]
		public async Task<JsonResult> Permissions(string id, Guid? roleId)
		{
			List<PermissionDto> permissions = await apiContext.Permissions.WithChildren().GetAllAsync();

			var role = await apiContext.Roles.WithPermissions().GetAsync(roleId.Value);
			// A null id selects the root permissions; otherwise only the direct children of that
			// parent are returned, for a tree that loads on demand.
			Guid? parentId = id != null ? new Guid(id) : null;
			var filteredPermissions = permissions.Where(p =>
							p.ParentId == parentId);

			// expanded is set when some child has its own children, checked when the role holds
			// the permission, and hasChildren is looked up in the full permission list.
			var result = filteredPermissions.ToList().ConvertAll(p => new PermissionNodeVM
			{
				Id = p.Id,
				Name = p.Name,
				ParentId = p.ParentId,
				expanded = p.Children?.Any(c => c.Children.Any()) == true,
				@checked = role.RolePermissions.Any(rp => rp.PermissionId == p.Id),
				hasChildren = permissions.Any(per => per.ParentId == p.Id)
			});
			foreach (var i in result)
			{
				i.Localizer = this._sharedLocalizer;
			}
			return this.Json(result);
		}

		[HttpPost]
		[MarkedAsSecured("This action is secured internally.", default(PermissionCode), "PossibilityToCloneRole")]
		public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
		{
			// Cloning needs both the add and the edit permission; lacking either gives Forbid.
			if (!this.User.HasPermission(PermissionCode.PossibilityToAddRole) || !this.User.HasPermission(PermissionCode.PossibilityToEditRole))
			{
				return this.Forbid();
			}
			// Delegates to the base ClonePostAction, passing the form-definition client and the
			// shared clone view.
			var result = await this.ClonePostAction(new CloneBusinessObjectFormVM
			{
				ClonedObjectId = id,
				ClonedObjectType = objectType
			}, this.apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
			return result;
		}

	}
}
