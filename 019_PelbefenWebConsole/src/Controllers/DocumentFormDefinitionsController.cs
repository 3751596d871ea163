/*
 * Serves the document form definition screens by calling the backend API client: a grid listing, a
 * details page, create and edit dialogs, removal and cloning. Create and edit use GET actions that
 * return partial views and POST actions that answer with JSON, either {success = true} or a
 * failure result carrying re-rendered form HTML. A Conflict status from the API becomes a
 * localized model error naming the first metadata message. Every action is gated by an
 * AuthorizePolice permission, and default form definitions can be neither edited nor removed.
 */
using System.Net;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.DocumentFormDefinition;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers;

public class DocumentFormDefinitionsController : FormDefinitionsController
{
	/// <summary>
	/// Resolves messages specific to this controller, such as the duplicate document form error.
	/// </summary>
	private IStringLocalizer<DocumentFormDefinitionsController> _localizer;
	/// <summary>
	/// Shared resource strings, handed to the grid definition in Index.
	/// </summary>
	private readonly IStringLocalizer<SharedResource> sharedLocalizer;

	public DocumentFormDefinitionsController(
		ApiContext apiContext,
		IStringLocalizer<SharedResource> sharedLocalizer,
		IStringLocalizer<DocumentFormDefinitionsController> localizer,
		NotificationService notificationService,
		IMapper mapper
	) : base(apiContext, notificationService, mapper)
	{
		_localizer = localizer;
		this.sharedLocalizer = sharedLocalizer;
	}
	[AuthorizePolice(PermissionCode.AccessToPreviewDocumentFormDefinitionList)]
	public virtual Task<IActionResult> Index(Guid? viewDefinitionId)
	{
		var definition = new FormDefinitionGridVM(5, 2, $"GridDocumentFormDefinitions", sharedLocalizer);
		return GridResult(definition, viewDefinitionId: viewDefinitionId);
	}
	[AuthorizePolice(PermissionCode.FullAccessToDocumentFormDefinitions)]
	public override async Task<IActionResult> Details(Guid id, Guid? parentFormAttributeId = null)
	{
		var model = new FormDetailsVM();
		model.Form = mapper.Map<FormDefinitionVM>(await apiContext.FormDefinition.GetAsync(id));
		// Only the top-level attributes of the form are loaded for the details view.
		model.Attributes = mapper.Map<List<FormAttributeVM>>(await apiContext.FormAttributeClient.GetTopLevelAttributesAsync(id));
		return View(model);
	}
	[AuthorizePolice(PermissionCode.AccessToPreviewDocumentFormDefinitionList)]
	public IActionResult Create()
	{
		var model = new DocumentFormDefinitionVM();
		return PartialView(model);
	}
	[HttpPost]
	[AuthorizePolice(PermissionCode.FullAccessToDocumentFormDefinitions)]
	public async Task<IActionResult> Create(DocumentFormDefinitionVM model)
	{
		if (!ModelState.IsValid)
		{
			return await JsonNotSucceedCreatePartial(model);
		}
		try
		{
			var command = model.GetCreateCommand();

			var created = await apiContext.DocumentFormDefinition.CreateDocumentFormDefinitionAsync(command);
			// Checked before ApplyModelErrors so that a duplicate gets this localized message; if
			// the API sent no messages, the null argument formats as an empty string.
			if (created.StatusCode == HttpStatusCode.Conflict)
			{
				var messageType = created.Metadata.Messages.FirstOrDefault()?.Message;
				ModelState.AddModelError("", string.Format(_localizer["Document form for {0} alredy exists!"].Value, messageType));
				return await JsonNotSucceedCreatePartial(model);
			}
			ApplyModelErrors(created);
			// Checked a second time so that errors added by ApplyModelErrors also stop a success
			// reply.
			if (!ModelState.IsValid)
			{
				return await JsonNotSucceedCreatePartial(model);
			}
		}
		catch (Exception e)
		{
			// Any exception from building the command or calling the API is shown as a form-level
			// error instead of failing the request.
			ModelState.AddModelError("", e.Message);
			return await JsonNotSucceedCreatePartial(model);
		}
		return Json(new { success = true });
	}
	[AuthorizePolice(PermissionCode.AccessToPreviewDocumentFormDefinitionList)]
	public async Task<ActionResult> Edit(Guid id)
	{
		var item = await apiContext.FormDefinition.WithDocumentFormDefinition().GetAsync(id);
		// Default forms, and forms with no linked document types, return 204 and get no editor.
		if (item.Default || !item.DocumentFormDefinition.Any())
		{
			return NoContent();
		}
		var model = new DocumentFormDefinitionVM();
		model.FormDefinitionId = item.Id;
		model.FormDefinition = mapper.Map<FormDefinitionVM>(item);
		// One id per linked document form definition, so a form linked to two document types
		// yields two ids.
		model.DocumentTypeIds = item.DocumentFormDefinition.Select(x => x.DocumentTypeId).ToList();
		return PartialView(model);
	}
	[HttpPost]
	[AuthorizePolice(PermissionCode.FullAccessToDocumentFormDefinitions)]
	public async Task<IActionResult> Edit(DocumentFormDefinitionVM model)
	{
		if (!ModelState.IsValid)
		{
			// Renders the Edit view to a string so the client can replace the dialog content with
			// the validation errors.
			var view = await this.RenderViewAsync(nameof(Edit), model, true);
			return Json(new { success = false, html = view });
		}
		try
		{
			var command = model.GetUpdateCommand();
			var updated = await apiContext.DocumentFormDefinition.UpdateDocumentFormDefinitionAsync(command);
			if (updated.StatusCode == HttpStatusCode.Conflict)
			{
				var messageType = updated.Metadata.Messages.FirstOrDefault()?.Message;
				ModelState.AddModelError("", string.Format(_localizer["Document form for {0} alredy exists!"].Value, messageType));
				return await JsonNotSucceedCreatePartial(model);
			}
		}
		catch (Exception e)
		{
			ModelState.AddModelError("", e.Message);
			var viewError = await this.RenderViewAsync(nameof(Edit), model, true);
			return Json(new { success = false, html = viewError });
		}
		return Json(new { success = true });
	}
	[AuthorizePolice(PermissionCode.FullAccessToDocumentFormDefinitions)]
	public async Task<IActionResult> Remove(Guid id)
	{
		var item = await apiContext.FormDefinition.GetAsync(id);
		// Default form definitions are refused before any removal call reaches the API.
		if (item.Default)
		{
			return BadRequest();
		}
		var result = await apiContext.DocumentFormDefinition.RemoveDocumentFormDefinition(id);
		// Only a 204 from the API counts as success; any other status becomes 400.
		if (result != HttpStatusCode.NoContent)
		{
			return BadRequest();
		}
		return NoContent();
	}
	[AuthorizePolice(PermissionCode.AccessToPreviewDocumentFormDefinitionList)]
    public override Task<IActionResult> Clone(BusinessObjectType objectType, Guid id) => base.Clone(objectType, id);
}
