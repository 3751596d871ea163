/*
 * Serves the contract screens of the web console: a grid list, create and edit dialog forms, a
 * read-only details page, a change-history page, and status actions (publish, withdraw, force
 * publish, change status, remove). Every read and write goes through the inherited apiContext to
 * the backend, and the controller keeps no record state of its own. Most actions that change a
 * record check a permission code on the user first, then the user's access level on that record
 * through UserConditionalGroupClient, and only then call the API. A refusal returns Forbid,
 * usually after a warning notification. A failed form returns a JSON "not succeeded" result
 * carrying the re-rendered partial, while success notifies and returns a JSON success payload.
 * Form posts run in a fixed order: apply model errors, drop null rows, validate nested
 * organizations, re-initialize on failure, and only then send the command.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.CRUContract;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationPerson;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// apiContext, mapper, Notify, GridResult and the JsonSucced/JsonNotSucceed helpers used below all
/// come from the base class, which receives the API context, notification service and mapper
/// through the constructor.
/// </summary>
public class CRUContractsController : Helpers.BaseHorizonController
{
    private readonly IStringLocalizer<CRUContractsController> localizer;
    /// <summary>
    /// Passed to the grid model and to ApplyModelErrors, so form labels and form validation
    /// messages come from the CRUContractFormVM resources.
    /// </summary>
    private readonly IStringLocalizer<CRUContractFormVM> formLocalizer;
    /// <summary>
    /// Supplies the common "Insufficient data access level to perform the action" warning shown
    /// before most Forbid results.
    /// </summary>
    private readonly IStringLocalizer<SharedResource> sharedStringLocalizer;

    public CRUContractsController(
        ApiContext apiContext,
        NotificationService notifficationService,
        IMapper mapper,
        IStringLocalizer<CRUContractsController> localizer,
        IStringLocalizer<CRUContractFormVM> formLocalizer,
        IStringLocalizer<SharedResource> sharedStringLocalizer)
        : base(apiContext, notifficationService, mapper)
    {
        this.localizer = localizer;
        this.formLocalizer = formLocalizer;
        this.sharedStringLocalizer = sharedStringLocalizer;
    }

    /// <summary>
    /// viewDefinitionId is optional and is passed through to GridResult unchanged; the grid model
    /// is built from the current user and the form localizer.
    /// </summary>
    public async Task<IActionResult> Index(Guid? viewDefinitionId) =>
        await GridResult(new CRUContractGridVM(User, formLocalizer), viewDefinitionId);

    public async Task<JsonResult> AllForGrid([DataSourceRequest] DataSourceRequest request) =>
        Json((await apiContext.CRUContracts.GetAllForGrid(Request)).ToDataSourceResult(dto => new CRUContractInlineVM(dto)));

    public async Task<IActionResult> Create()
    {
        // Either the edit-draft permission or the add permission is enough; the request is refused
        // only when the user has neither.
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract) && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToAddCRUContract))
            return Forbid();
    
        var model = new CRUContractFormVM();
        // InitializeAsync prepares the empty model through the API and mapper before rendering;
        // the post repeats this call on failure so the re-rendered form gets the same preparation.
        await model.InitializeAsync(apiContext, mapper);

        return PartialView(model);
    }

    [HttpPost]
    public async Task<IActionResult> Create(CRUContractFormVM model)
    {
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract) && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToAddCRUContract))
            return Forbid();
        // ApplyModelErrors runs before the IsValid check so that any errors it adds count toward
        // the result.
        model.ApplyModelErrors(ModelState, formLocalizer);

        // Null entries in the posted lists are dropped so the validation loop and the command
        // builder only see real rows.
        model.Organizations.RemoveAll(x => x == null);
        model.Changes.RemoveAll(x => x == null);

        foreach (var organization in model.Organizations)
        {
            // Nested organizations are validated one by one; their errors go into ModelState, so
            // the single IsValid check below covers them too.
            TryValidateModel(organization);
        }

        if (!ModelState.IsValid)
        {
            await model.InitializeAsync(apiContext, mapper);
            return await JsonNotSucceedCreatePartial(model);
        }

        // Fetches the organization-person records of the current user; the first one, or null when
        // there are none, goes into the create command.
        var persons = await apiContext.OrganizationPersons.GetAllForPersonAsync(User.GetId());

        var result = await apiContext.CRUContracts.CreateAsync(model.ToCreateCommand(persons.FirstOrDefault()));

        // A 409 Conflict from the API is reported on the Number key, so the form shows a
        // duplicate-number message next to that input.
        if (result.StatusCode == System.Net.HttpStatusCode.Conflict)
        {
            ModelState.AddModelError("Number", $"Umowa o numerze {model.Number} już istnieje!");
            return await JsonNotSucceedCreatePartial(model);
        }

        // Any other status outside 200–299 becomes a form-wide error under the empty key; for
        // example, 400 and 500 both land here, while 201 passes.
        if ((int)result.StatusCode < 200 || (int)result.StatusCode > 299)
        {
            ModelState.AddModelError("", "Nie udało się zapisać umowy");
            return await JsonNotSucceedCreatePartial(model);
        }

        // The notification shows "-" when the contract number is null.
        await Notify($"Dodano nową umowe o numerze '{model.Number ?? "-"}'");

        // The new contract's Id is read from the response content and returned to the client.
        return JsonSucced(result.Content.Id);
    }

    public async Task<IActionResult> Edit(Guid id)
    {
        // Write access on this specific record is checked before the record is loaded.
        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.CRUContract, id, AccessLevel.Write);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var dto = await apiContext.CRUContracts.ForForm().GetAsync(id);

        // A contract withdrawn from publication is refused here whatever permissions the user
        // holds.
        if (dto.OxStatus == Pelbefen.Shared.CRUContractPelbefenStatus.WithdrawnFromPublication)
        {
            await Notify("Nie można edytować umowy wycofanej z publikacji", Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var model = CRUContractFormVM.FromDto(dto, mapper);

        // The permission needed depends on the stored status. Draft needs the edit-draft
        // permission, and Published, PublishedAndChanged, SubmittedForPublication and
        // TransferredForUpdate need full access; any unlisted status gives false. For example, a
        // Published contract opened by a user with only edit-draft permission ends in Forbid.
        var hasPermission = model.OxStatus switch
        {
            Pelbefen.Shared.CRUContractPelbefenStatus.Draft => User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract),
            Pelbefen.Shared.CRUContractPelbefenStatus.Published => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            Pelbefen.Shared.CRUContractPelbefenStatus.PublishedAndChanged => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            Pelbefen.Shared.CRUContractPelbefenStatus.WithdrawnFromPublication => User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditWithdrawnFromPublicationCRUContract),
            Pelbefen.Shared.CRUContractPelbefenStatus.SubmittedForPublication => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            Pelbefen.Shared.CRUContractPelbefenStatus.TransferredForUpdate => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            _ => false,
        };

        if (!hasPermission)
        {
            return Forbid();
        }

        return PartialView(model);
    }

    [HttpPost]
    public async Task<IActionResult> Edit(CRUContractFormVM model)
    {
        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.CRUContract, model.Id, AccessLevel.Write);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        // The POST repeats the GET's checks and reads the status from the stored record (dto), not
        // from the posted model, so the permission decision does not depend on submitted form
        // values.
        var dto = await apiContext.CRUContracts.ForForm().GetAsync(model.Id);

        if (dto.OxStatus == Pelbefen.Shared.CRUContractPelbefenStatus.WithdrawnFromPublication)
        {
            await Notify("Nie można edytować umowy wycofanej z publikacji", Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var hasPermission = dto.OxStatus switch
        {
            Pelbefen.Shared.CRUContractPelbefenStatus.Draft => User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract),
            Pelbefen.Shared.CRUContractPelbefenStatus.Published => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            Pelbefen.Shared.CRUContractPelbefenStatus.PublishedAndChanged => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            Pelbefen.Shared.CRUContractPelbefenStatus.WithdrawnFromPublication => User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditWithdrawnFromPublicationCRUContract),
            Pelbefen.Shared.CRUContractPelbefenStatus.SubmittedForPublication => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            Pelbefen.Shared.CRUContractPelbefenStatus.TransferredForUpdate => User.HasPermission(Pelbefen.Shared.PermissionCode.FullAccessToCRUContracts),
            _ => false,
        };
        if (!hasPermission)
        {
            return Forbid();
        }

        // Same order as in Create: errors are applied and null rows removed before the checks that
        // follow.
        model.ApplyModelErrors(ModelState, formLocalizer);

        model.Organizations.RemoveAll(x => x == null);
        model.Changes.RemoveAll(x => x == null);

        // When the posted status is Published, at least one non-null change row is required;
        // otherwise an error is attached to the Changes key and the form comes back.
        if (!model.Changes.Any() && model.OxStatus == Pelbefen.Shared.CRUContractPelbefenStatus.Published)
        {
            ModelState.AddModelError("Changes", $"Wymagane jest dodanie zmiany");
            return await JsonNotSucceedEditPartial(model);
        }

        foreach (var organization in model.Organizations)
        {
            TryValidateModel(organization);
        }

        if (!ModelState.IsValid)
        {
            // The form is prepared again before re-rendering, as in Create.
            await model.InitializeAsync(apiContext, mapper);
            return await JsonNotSucceedEditPartial(model);
        }

        // The record Id travels as a separate argument next to the update command.
        var result = await apiContext.CRUContracts.UpdateAsync(model.ToUpdateCommand(), model.Id);

        if (result.StatusCode == System.Net.HttpStatusCode.Conflict)
        {
            ModelState.AddModelError("Number", $"Umowa o numerze {model.Number} już istnieje!");
            return await JsonNotSucceedEditPartial(model);
        }

        if ((int)result.StatusCode < 200 || (int)result.StatusCode > 299)
        {
            ModelState.AddModelError("", "Nie udało się zapisać umowy");
            return await JsonNotSucceedEditPartial(model);
        }

        await Notify($"Zaktualizowano umowe o numerze '{model.Number ?? "-"}'");

        // Unlike Create, success carries no Id because the client already has it.
        return JsonSucced();
    }

    public async Task<IActionResult> Details(Guid id)
    {
        // Either the edit-draft permission or the history-preview permission is enough, and only
        // Read access on the record is then required.
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract)
            && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToPreviewCRUContractHistory))
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.CRUContract, id, AccessLevel.Read);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var dto = await apiContext.CRUContracts.ForForm().GetAsync(id);
        // The same form model used for editing is rendered here as a full view rather than a
        // dialog partial.
        var model = CRUContractFormVM.FromDto(dto, mapper);

        return View(model);
    }

    public async Task<IActionResult> History(Guid id, Guid? viewDefinitionId)
    {
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract)
            && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToPreviewCRUContractHistory))
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.CRUContract, id, AccessLevel.Read);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var dto = await apiContext.CRUContracts.ForForm().GetAsync(id);
        var model = CRUContractFormVM.FromDto(dto, mapper);
        // The history grid is keyed by the loaded contract's Id, and InitializedGridReport
        // prepares it for the optional saved view before the page model combines the header form
        // and the grid.
        var grid = new CRUContractHistoryGridVM(dto.Id);
        await InitializedGridReport(grid, viewDefinitionId);

        return View(new CRUContractHistoryPageVM
        {
            CRUContract = model,
            Grid = grid
        });
    }

    /// <summary>
    /// number is used only in the notification text. Removal needs the edit-draft or remove
    /// permission plus Write access on the record.
    /// </summary>
    public async Task<IActionResult> Remove(Guid id, string number)
    {
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToEditDraftCRUContract)
            && !User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToRemoveCRUContract))
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.CRUContract, id, AccessLevel.Write);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var response = await apiContext.CRUContracts.RemoveAsync(id);

        if (response.IsSuccess)
        {
            await Notify($"Usunięto umowe o numerze '{number ?? "-"}'");
            return JsonSucced();
        }

        // Every non-success response produces this same warning, whose text gives the Published
        // status as the reason.
        await Notify($"Nie można usunąć umowy o statusie Opublikowana", Web.ApiClient.Client.ResultMessageLevel.Warning);
        return JsonNotSucced();
    }


    /// <summary>
    /// Follows the same pattern as AllForGrid, limited to the history entries of contractId.
    /// </summary>
    public async Task<JsonResult> AllHistory(Guid contractId) =>
        Json((await apiContext.CRUContracts.GetAllHistory(Request, contractId)).ToDataSourceResult(dto => new CRUContractHistoryInlineVM(dto)));

    /// <summary>
    /// Returns a blank change row for the client to append. The index goes into both ViewData and
    /// the model so the row's inputs bind at that list position, and isEdit is an integer flag
    /// where only 1 means true.
    /// </summary>
    public IActionResult AddChangeRow(int index, int isEdit)
    {
        ViewData["index"] = index;
        return
            PartialView("_ContractChangeRow", new CRUContractChangeVM
            {
                Index = index,
                IsEdit = isEdit == 1
            });
    }

    /// <summary>
    /// Same approach as AddChangeRow, for one organization (party) block.
    /// </summary>
    public IActionResult AddOrganization(int index)
    {
        ViewData["index"] = index;

        return
            PartialView("_ContractOrganization", new CRUContractPartyVM
            {
                Index = index
            });
    }

    /// <summary>
    /// A missing type becomes 0 cast to the disclosure enum, so the dialog opens with that default
    /// selection.
    /// </summary>
    public IActionResult SelectDisclosure(string? subject, int? type, string? otherDisclosureSubject)
    {
        return
            PartialView(new CRUContractSelectDisclosureVM
            {
                Subject = subject,
                Type = (Pelbefen.Shared.CRUContractDislocureType)(type ?? 0),
                OtherDisclosureSubject = otherDisclosureSubject
            });
    }

    [HttpPost]
    public async Task<JsonResult> SelectDisclosure(CRUContractSelectDisclosureVM model)
    {
        // Nothing is stored here: an invalid model re-renders the dialog, and a valid one is
        // echoed back as JSON for the client to use.
        if (!ModelState.IsValid)
            return await JsonNotSucceedPartial(nameof(SelectDisclosure), model);

        return JsonSucced(model);
    }

    [HttpPost]
    public async Task<IActionResult> Autocomplete(CRUContractAutocompleteVM model)
    {
        // Only one identifier is sent to the lookup. SearchMode exactly "NIP" (case-sensitive)
        // clears Regon, and any other value, including null, clears Nip; for example, SearchMode
        // "REGON" sends only Regon and CountryCode.
        if (model.SearchMode == "NIP")
            model.Regon = null;
        else
            model.Nip = null;

        var result = await apiContext.CRUContracts.GetPartyInformation(model.Nip, model.Regon, model.CountryCode);

        // The API result is serialized to the client as it is.
        return Json(result);
    }

    /// <summary>
    /// Requires the publish permission and Write access on the record.
    /// </summary>
    public async Task<IActionResult> Publish(Guid id)
    {
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToPublishCRUContract))
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(Pelbefen.Shared.Common.BusinessObjectType.CRUContract, id, AccessLevel.Write);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var result = await apiContext.CRUContracts.PublishAsync(id);
        if (result.Success)
        {
            return JsonSucced(new
            {
                Message = result.Message
            });
        }
        else
        {
            // On failure, the API's field list and validation messages are passed to the client
            // next to the message.
            return JsonNotSucced(new
            {
                Message = result.Message,
                Fields = result.Fields,
                ValidationMessages = result.ValidationMessages,
            });
        }
    }

    /// <summary>
    /// The GET only builds the dialog model around the Id; the POST performs the permission and
    /// access checks.
    /// </summary>
    public IActionResult Withdraw(Guid id)
    {
        return PartialView(new CRUContractWithdrawVM()
        {
            Id = id
        });
    }

    [HttpPost]
    public async Task<IActionResult> Withdraw(CRUContractWithdrawVM model)
    {
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToWithdrawCRUContract))
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(Pelbefen.Shared.Common.BusinessObjectType.CRUContract, model.Id, AccessLevel.Write);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }

        // Validation runs only after both access checks, and an invalid model is returned through
        // the create-partial helper.
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

        // The withdrawal reason from the dialog is forwarded with the Id.
        var result = await apiContext.CRUContracts.WithdrawAsync(model.Id, model.Reason);
        if (result.Success)
        {
            return JsonSucced(new
            {
                Message = result.Message
            });
        }
        else
        {
            return JsonNotSucced(new
            {
                Message = result.Message,
                Fields = result.Fields,
                ValidationMessages = result.ValidationMessages,
            });
        }
    }

    public async Task<IActionResult> ChangeStatus(Guid id, string cruAction)
    {
        var hasDataAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(Pelbefen.Shared.Common.BusinessObjectType.CRUContract, id, AccessLevel.Write);
        if (!hasDataAccess)
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }
        // cruAction is parsed case-insensitively into CRUContractAction; a string that does not
        // parse returns "Invalid action" without calling the API.
        if (!Enum.TryParse(cruAction, true, out Pelbefen.Shared.CRUContractAction action))
        {
            return JsonNotSucced(new
            {
                Message = "Invalid action"
            });
        }

        // This action checks only record Write access, and whether the transition is allowed is
        // left to the API, whose message is returned either way.
        var result = await apiContext.CRUContracts.ChangeStatusAsync(id, action);
        if (result.Success)
        {
            return JsonSucced(new
            {
                Message = result.Message
            });
        }
        else
        {
            return JsonNotSucced(new
            {
                Message = result.Message
            });
        }
    }

    public async Task<IActionResult> ForcePublish(Guid id)
    {
        // The dialog is shown only to users with the force-publish permission, and the POST checks
        // it again.
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToForcePublishCRUContract))
        {
            await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], Web.ApiClient.Client.ResultMessageLevel.Warning);
            return Forbid();
        }
        return PartialView(new SetPublishStatusVM()
        {
            Id = id
        });
    }

    [HttpPost]
    public async Task<IActionResult> ForcePublish(SetPublishStatusVM model)
    {
        if (!User.HasPermission(Pelbefen.Shared.PermissionCode.PossibilityToForcePublishCRUContract))
            return Forbid();

        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

        // The system number entered in the dialog is sent with the Id.
        var result = await apiContext.CRUContracts.ForcePublishAsync(model.Id, model.CRUSystemNumber);
        if (result.Success)
            return JsonSucced();

        // On failure the dialog is re-rendered; the API's message is not added to it.
        return await JsonNotSucceedCreatePartial(model);
    }
}
