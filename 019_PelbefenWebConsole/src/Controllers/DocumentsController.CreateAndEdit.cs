/*
 * Serves the document form endpoints: pick lists of documents, cost centers, organizations and
 * persons that can still be linked to a document, plus the create and edit flows. Create and the
 * edit POST follow one pattern: check permission codes, let DocumentFormVM add attribute errors to
 * ModelState, send a command through apiContext, and on any failure return the form partial as
 * JSON. The edit GET builds the same view model in four steps: it loads the document with its
 * relations, picks the form definition that applies, and keeps only the attributes the API reports
 * as visible. After a successful save, a separate read-access check decides whether the user also
 * gets a warning.
 */
using AutoMapper;
using DNTCaptcha.Core;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Commands;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Controllers;

public partial class DocumentsController : FileUploadController
{
	/// <summary>
	/// Returns every document except the parent itself and the documents GetAllRelatedToDocument
	/// reports for it, so the picker offers only documents not yet in the parent's tree.
	/// </summary>
	[MarkedAsSecured("Secured by data access levels")]
	public async Task<List<DocumentDto>> GetAllDocumentsAvailableToAssign(Guid parentDocumentId)
	{
		var result = await apiContext.Documents.GetAllAsync();
		var treeMinusSelf = await apiContext.Documents.GetAllRelatedToDocument(parentDocumentId);
		// Removing the parent by id keeps a document from being offered as linked to itself.
		result.RemoveAll(x => x.Id == parentDocumentId);
		Parallel.ForEach(treeMinusSelf, x => { result.RemoveAll(y => y.Id == x.Id); });

		return result;
	}

	[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
	public async Task<List<CostCenterDto>> GetAllCCsAvailableToAssign(Guid parentDocumentId)
	{
		// The parent id is a document id, so no self-removal is needed here; only cost centers
		// already related to the document are subtracted.
		var result = await apiContext.CostCenters.GetAllAsync();
		var treeMinusSelf = await apiContext.CostCenters.GetAllRelatedToDocument(parentDocumentId);
		Parallel.ForEach(treeMinusSelf, x => { result.RemoveAll(y => y.Id == x.Id); });

		return result;
	}

	[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
	public async Task<List<OrganizationDto>> GetAllOrganizationsAvailableToAssign(Guid parentDocumentId)
	{
		// Same subtraction as for cost centers: all organizations minus those already related to
		// the document.
		var result = await apiContext.Organizations.GetAllAsync();
		var treeMinusSelf = await apiContext.Organizations.GetAllRelatedToDocument(parentDocumentId);
		Parallel.ForEach(treeMinusSelf, x => { result.RemoveAll(y => y.Id == x.Id); });

		return result;
	}


	[MarkedAsSecured("Secured by data access levels")]
	public async Task<JsonResult> GetAllPersonsAvailableToAssign([DataSourceRequest] DataSourceRequest request, Guid parentDocumentId)
	{
		// The current Request and the parent id go to the API, and no filtering is done locally;
		// the rows are wrapped as PersonVM for the Kendo grid.
		var resultSet = await apiContext.Persons.GetAllAvaiableToAssignToDocument(Request, parentDocumentId);

		DataSourceResult result = resultSet.ToDataSourceResult(dto => new PersonVM(dto));

		return Json(result);
	}

	[HttpPost]
	[MarkedAsSecured("This action is secured internally.")]
	[DisableRequestSizeLimit]
	[RequestFormLimits(MultipartBodyLengthLimit = 20000000, ValueLengthLimit = 20000000)]
	public async Task<IActionResult> Create(DocumentFormVM model)
	{
		// Either full document access or the specific add permission is enough; without both, the
		// request is refused before any validation or API call.
		if (!this.User.HasPermission(PermissionCode.FullAccessToDocuments) && !this.User.HasPermission(PermissionCode.PossibilityToAddDocument))
		{
			return Forbid();
		}

		// Attribute errors are added before IsValid is read, so a bad attribute value alone sends
		// the form back.
		model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

		if (!ModelState.IsValid)
		{
			// Before the partial is rendered again, each attribute's DictionaryDefinition is
			// looked up again in the cached dictionary list by DictionaryDefinitionId. A null
			// attribute list is replaced with an empty one first, so the loop does not hit null.
			var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());
			model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
			foreach (var attribute in model.Attributes)
			{
				attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
			}
			var json = await JsonNotSucceedCreatePartial(model);

			return json;
		}

		// Set to the new id only when the API answers 201 Created; the final JSON reports it as
		// Id.
		var createdId = Guid.Empty;
		try
		{
			var command = new CreateDocumentCommand()
			{
				DocumentTypeId = model.DocumentTypeId,
				FormId = model.FormId,
				AttributeValueList = model.MappAttributes(mapper),
			};

			// The API answer is handled in three branches: 201 Created links and checks the new
			// document, 422 maps server-side attribute validation onto the form, and any other
			// status goes through ApplyModelErrors.
			var response = await apiContext.Documents.CreateAsync(command);
			if (response.StatusCode == HttpStatusCode.Created)
			{
				createdId = response.Content.Id;

				// When the form carries an issue or asset id, the new document is linked to that
				// record right after creation; these calls run only in the 201 branch.
				if (model.IssueId != null)
				{
					await apiContext.Issues.AssignDocuments(new AssignDocumentsToIssueCommand { IssueId = (Guid)model.IssueId, DocumentIds = new List<Guid> { (Guid)createdId } });
				}

				if (model.AssetId != null)
				{
					await apiContext.Assets.AssignDocuments(new AssignDocumentsToAssetCommand { AssetId = (Guid)model.AssetId, DocumentIds = new List<Guid> { (Guid)createdId } });
				}

				// The document is already saved, so missing read access only adds a warning and
				// the action still reports success.
				var result = await this.apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Document, (Guid)createdId, AccessLevel.Read);
				if (!result)
				{
					await this.Notify(sharedStringLocalizer["Insufficient data access level to access the element"], ResultMessageLevel.Warning);
				}
			}
			else if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
			{
				// Only the first API message is passed to the attribute validation mapper, or an
				// empty string when there is none.
				model.ApplyAttributeValidationErrors(BusinessObjectType.Document, ModelState, _sharedLocalizer, response.Metadata.Messages.FirstOrDefault()?.Message ?? string.Empty);

				var json = await JsonNotSucceedCreatePartial(model);

				return json;
			}
			else
			{
				ApplyModelErrors(response);

				// The form is sent back only if ApplyModelErrors actually added an error;
				// otherwise execution continues to the success reply.
				if (!ModelState.IsValid)
				{
					var json = await JsonNotSucceedCreatePartial(model);

					return json;
				}
			}

		}
		catch (Exception e)
		{
			// Any exception in the try block, including one from the linking or access calls after
			// creation, becomes a form-level error under the empty key, and the create partial is
			// returned.
			ModelState.AddModelError("", e.Message);

			var json = await JsonNotSucceedCreatePartial(model);

			return json;
		}

		await this.Notify(_localizer["Added new document..."].Value, ResultMessageLevel.Success);
		// The automatic-open flag is true only when the configuration value is exactly the string
		// "1".
		var hasAutomaticOpen = await apiContext.Configuration.GetConfigurationValue(ConfigurationKey.OpenAutomaticallyDocumentDetailsAfterAddingNew) == "1";
		return Json(new { Success = true, Id = createdId, HasAutomaticOpen = hasAutomaticOpen });
	}

	[HttpGet]
	[MarkedAsSecured("No data exposed")]
	public IActionResult Assign()
	{
		return PartialView("~/Views/Partial/Documents/AssigningDocumentView.cshtml");
	}

	[MarkedAsSecured("This action is secured internally.")]
	public async Task<ActionResult> Edit(Guid id)
	{
		// Builds the edit form for one document; it requires full or edit permission and also read
		// data access, and a user without read access is notified before Forbid.
		if (!this.User.HasPermission(PermissionCode.FullAccessToDocuments) && !this.User.HasPermission(PermissionCode.PossibilityToEditDocument))
		{
			return Forbid();
		}

		var result = await this.apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Document, id, AccessLevel.Read);
		if (!result)
		{
			await this.Notify(sharedStringLocalizer["Insufficient data access level to perform the action"]
				, ResultMessageLevel.Error);
			return Forbid();
		}

		// Each With call requests one set of related items in the single GetAsync result that
		// feeds the view model.
		var document = await this.apiContext.Documents
			.WithCostCenters()
			.WithFileAttachments()
			.WithParentDocument()
			.WithPersons()
			.WithContacts()
			.WithOrganizations()
			.WithProcessingActivities()
			.WithAssets()
			.GetAsync(id);

		// The form comes from the first form definition bound to the document's type; when the
		// type has none, the first general Document form is used instead.
		var docFormResult = await this.apiContext.FormDefinition.GetAllDocumentFormDefinition(new GetDocumentFormDefinitionListQuery
		{
			DocumentTypeId = document.DocumentTypeId
		});

		Guid formId;
		if (docFormResult.Content.Any())
		{
			formId = docFormResult.Content.FirstOrDefault()!.FormDefinitionId;
		}
		else
		{
			var defaultForms = await this.apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Document);
			formId = defaultForms.FirstOrDefault()!.Id;
		}

		var documentFormAttributes = await this.apiContext.FormAttributeClient.GetAllForForm(formId);

		var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());

		// Only the Department of the first organization-person record is passed on, or null when
		// there is none.
		var userDepartmentId = await apiContext.OrganizationPersons.GetAllForPersonAsync(User.GetId());

		var model = new DocumentFormVM(documentFormAttributes, document, dictionaries, mapper, userDepartmentId?.FirstOrDefault()?.Department)
		{
			FormId = formId,
			IsEdit = true,
		};

		// Current attribute values are mapped to DTOs so the API can judge visibility against
		// them; attributes the API does not list as visible are then removed from the model.
		var attributes = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();

		var visibleAttributes = (await this.apiContext.FormAttributeClient
			.WithAttributes()
			.GetAllVisibleAttributeForDocument(formId, attributes, document.DocumentTypeId)).Content;
		model.Attributes.RemoveAll(a => !visibleAttributes.Any(v => v.Attribute.Id == a.Attribute.Id));

		// Translation runs last, on the already filtered attribute list.
		await model.Translate(translationService);
		return PartialView("Edit", model);
	}

	[HttpPost]
	[MarkedAsSecured("This action is secured internally.")]
	[DisableRequestSizeLimit]
	[RequestFormLimits(MultipartBodyLengthLimit = 20000000, ValueLengthLimit = 20000000)]
	public async Task<IActionResult> Edit(DocumentFormVM model)
	{
		if (!this.User.HasPermission(PermissionCode.FullAccessToDocuments) && !this.User.HasPermission(PermissionCode.PossibilityToEditDocument))
		{
			return Forbid();
		}

		// IsEdit is set here whatever value was posted, so validation and the returned partial
		// follow edit mode.
		model.IsEdit = true;
		model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

		if (!ModelState.IsValid)
		{
			var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());
			model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
			foreach (var attribute in model.Attributes)
			{
				attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attribute.Attribute.DictionaryDefinitionId);
			}
			var json = await JsonNotSucceedEditPartial(model);
			return json;
		}

		try
		{
			UpdateDocumentCommand updateCommand = new();
			updateCommand.FormId = model.FormId;
			updateCommand.AttributeValueList = model.MappAttributes(mapper);

			// The cast throws when DocumentId is null; the catch below turns that exception into a
			// form error.
			var responseResult = await this.apiContext.Documents.UpdateAsync(updateCommand, (Guid)model.DocumentId);

			// Only a 422 status is turned into form errors here.
			if (responseResult.StatusCode == HttpStatusCode.UnprocessableEntity)
			{
				model.ApplyAttributeValidationErrors(BusinessObjectType.Document, ModelState, _sharedLocalizer, responseResult.Metadata.Messages.FirstOrDefault()?.Message ?? string.Empty);
				var json = await JsonNotSucceedEditPartial(model);
				return json;
			}

			// Read access is checked after the update; missing it only adds a warning.
			var result = await this.apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Document, (Guid)model.DocumentId, AccessLevel.Read);
			if (!result)
			{
				await this.Notify(sharedStringLocalizer["Insufficient data access level to access the element"], ResultMessageLevel.Warning);
			}
		}
		catch (Exception e)
		{
			ModelState.AddModelError("", e.Message);
			// The exception path renders the Edit view itself and wraps it as Success false with a
			// PartialView field.
			var json = await this.RenderViewAsync("Edit", model, true);
			return Json(new { Success = false, PartialView = json });
		}

		// The {0} in the localized text is replaced by the posted document number; for example,
		// number 17 gives "Updated document with number 17...".
		await this.Notify(_localizer["Updated document with number {0}..."].Value.Replace("{0}", model.Number), ResultMessageLevel.Success);
		return Json(new { Success = true, Id = model.DocumentId });
	}
}
