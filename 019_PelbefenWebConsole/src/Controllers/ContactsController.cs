/*
 * Serves the contact screens of the web console: grid data, Kendo combo-box value mappers, the
 * edit and create dialogs, removal, and the selection dialogs. Each action calls the API through
 * ApiContext clients, maps the returned DTOs to view models with AutoMapper, and answers with JSON
 * (often a Kendo DataSourceResult) or a partial view. Form posts answer with an object carrying a
 * Succeed flag; on failure it also carries the re-rendered form HTML so the dialog can replace its
 * content. The attribute definitions of the default contact form are fetched again on each request
 * to build grid columns and form fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using Pelbefen.Web.DTO.Core.Contact.Queries;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.Core.OrganizationContact.Commands;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using JsonResult = Microsoft.AspNetCore.Mvc.JsonResult;
using PersonDto = Pelbefen.Web.DTO.Core.Person.PersonDto;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Holds no per-request state of its own; every action reads the injected clients and localizers
/// only.
/// </summary>
public class ContactsController : BaseHorizonController
{
    /// <summary>
    /// Receives the same injected ApiContext that is handed to the base constructor. It is not
    /// readonly, unlike the other fields.
    /// </summary>
    private ApiContext _apiContext;
    private readonly IHtmlLocalizer<SharedResource> _sharedLocalizer;
    private readonly IStringLocalizer<ContactsController> _localizer;
    /// <summary>
    /// Used by the GET form actions to translate the form view model before it is rendered.
    /// </summary>
    private readonly TranslationService                  translationService;

    public ContactsController(
        ApiContext apiContext,
        IHtmlLocalizer<SharedResource> sharedLocalizer,
        IStringLocalizer<ContactsController> localizer,
        TranslationService translationService,
        NotificationService notificationService,
        IMapper mapper) : base(
        apiContext,
        notificationService,
        mapper)
    {
        _apiContext        = apiContext;
        _sharedLocalizer   = sharedLocalizer;
        _localizer         = localizer;
        this.translationService = translationService;
    }

    /// <summary>
    /// The grid's columns come from the attributes of the default contact form. viewDefinitionId
    /// picks a saved view and is passed unchanged to GridResult.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewContactList)]
    public async Task<IActionResult> Index(Guid? viewDefinitionId)
        => await GridResult(new ContactsGridVM((await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).ToList()), viewDefinitionId);

    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<JsonResult> All(
        [DataSourceRequest]
        DataSourceRequest request,
        List<Guid>? organizationIds = null,
        bool excludeEmptyMails = false,
        bool includeOrganizations = false,
        bool myOrganizations = false,
        bool withCustomAttributes = false)
    {
        // The calls below run on this client and discard what they return, so the query sent later
        // uses the client in the state those calls leave it in.
        ContactClient client = _apiContext.Contacts.ExcludeEmptyMails(excludeEmptyMails);
        if (withCustomAttributes)
        {
            client.WithAttributeValues();
        }
        if (includeOrganizations)
        {
            client.WithOrganizations();
        }
        // When myOrganizations is set, the caller's organizationIds are replaced by the
        // organizations of the signed-in user's person. The code assumes GetPersonId returns a
        // value.
        if (myOrganizations)
        {
            var organizations =
                await _apiContext.OrganizationPersons.WithOrganization().GetAllForPersonAsync(User.GetPersonId()!.Value);
            organizationIds = organizations
                .Where(x => x.Organization?.Id != null)
                .Select(x => x.Organization.Id)
                .ToList();

            // Returning an empty result here matters. Without it, the empty list would reach the
            // check below and fall through to the unfiltered GetAllAsync, showing every contact to
            // a user with no organizations.
            if (!organizationIds.Any())
            {
                return Json(new DataSourceResult() { Total = 0, Data = new List<ContactDto>() });
            }
        }
        // A null or empty list selects the unfiltered call. Request is forwarded so the Kendo
        // paging, sorting and filter query reaches the API.
        var contacts             = organizationIds?.Any() == true ? 
                                       await client.GetAllForOrganizationsAsync(Request, organizationIds)
                                       : await client.GetAllAsync(Request);
        // Grouping by name and keeping the first entry leaves one attribute per name, so the
        // ToDictionary below cannot fail on duplicate keys. Example: two attributes named Phone
        // keep only the first. Values pointing at the dropped one then find no match and are
        // skipped.
        var uniqueAttributes = (await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).GroupBy(c => c.Name).Select(g => g.First()).ToList();

        DataSourceResult? dataResult = contacts.ToDataSourceResult(doc =>
        {
            var model = mapper.Map<ContactVM>(doc);
            // The mapped model does not carry the raw attribute values, so the matching DTO is
            // found again by Id in the fetched page.
            var document = contacts.Content.First(c => c.Id == model.Id);
            // Every row gets a key for every attribute name, set to an empty value model. Grid
            // columns therefore resolve even when a contact has no value for an attribute.
            model.Values = uniqueAttributes.ToDictionary(k => k.Name, v => new ContactAttributeValueVM());
            foreach (var val in document.AttributeValues)
            {
                // Writes the matched definition onto the DTO's value. It is null when the
                // AttributeId is not among the unique attributes.
                val.Attribute = uniqueAttributes.FirstOrDefault(c => c.Id == val.AttributeId);
                if (val.Attribute?.Name != null)
                {
                    // Only names made purely of letters or digits are filled in. Phone2 is filled,
                    // while a value under "Phone 2" or "e-mail" leaves that column's empty
                    // placeholder in place.
                    if (val.Attribute.Name.All(char.IsLetterOrDigit))
                    {
                        model.Values[val.Attribute.Name] = new ContactAttributeValueVM(val);
                    }
                }
            }
            return model;
        });
        
        return Json(dataResult);
    }

    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<JsonResult> AllForList(
        List<Guid>? organizationIds = null,
        List<Guid>? contactIds = null)
    {
        // Both id lists are forwarded to the API as filters, and each DTO becomes an inline list
        // item.
        var contacts = await  _apiContext.Contacts.GetAllForListAsync(HttpContext.Request, customUrlParameters: null, organizationIds: organizationIds, contactIds: contactIds);
        var dataResult = contacts.ToDataSourceResult(dto => new ContactListInlineVM(dto));
        return Json(dataResult);
    }

    /**
     * Represents a controller action that maps an array of contact Guids to a JSON array of ContactListInlineDto objects.
     * If the values array is empty or does not contain any Guids, the action returns an empty JSON array.
     */
    public async Task<IActionResult> ValueMapperForList(Guid[] values)
    {
        if (values == null || !values.Any())
        {
            return Json(new List<object>());
        }
        
        // Builds a Kendo filter, "Id equals any of values", serialised to its URL form and sent as
        // the filter query parameter. The API then returns just the requested contacts. Only
        // Content is returned, a plain array rather than a DataSourceResult.
        var contactIdFilter = KendoFilterFactory.EqualToAnyOfValues(nameof(ContactDto.Id), values).ToUrl();
        var contacts = (await apiContext.Contacts.GetAllForListAsync(
            HttpContext.Request, 
            customUrlParameters: new Dictionary<string, string>() { ["filter"] = contactIdFilter}, organizationIds: null, contactIds: null)).Content;

        return Json(contacts);
    }

    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<JsonResult> AllRelatedWithOrganization(
        [DataSourceRequest] DataSourceRequest request,
        Guid organizationId)
    {
        // The API returns the whole list for the organization. Paging, sorting and filtering are
        // applied afterwards in memory by ToDataSourceResult(request).
        IMapper mapper = this.mapper;
        var list = await _apiContext.Contacts.GetAllForOrganizationAsync(organizationId);
        List<ContactVM>? contacts = mapper.Map<List<ContactVM>>(list);
        return Json(contacts.ToDataSourceResult(request));
    }

    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<JsonResult> AllDirectlyRelatedWithOrganization(
        [DataSourceRequest] DataSourceRequest request,
        Guid organizationId)
    {
        // Unlike the action above, Request is forwarded, so the API receives the grid query. Each
        // DTO is projected through the ContactVM constructor rather than AutoMapper.
        var contacts = await _apiContext.Contacts.GetAllDirectlyRelatedWithOrganization(Request, organizationId);
        var dataResult = contacts.ToDataSourceResult(dto => new ContactVM(dto));
        return Json(dataResult);
    }

    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<JsonResult> ValueMapper(Guid[] values, List<Guid>? organizationIds = null)
    {
        // Empty or missing input answers with an empty array and makes no API call.
        if (values == null || !values.Any())
        {
            return Json(new List<object>());
        }

        // The API returns whatever the current request's query selects. The requested ids are then
        // picked out in memory, so an id outside that response is left out. The output follows the
        // response order, not the order of values.
        var contacts = organizationIds?.Any() == true 
            ? await _apiContext.Contacts.WithAttributeValues().GetAllForOrganizationsAsync(Request, organizationIds)
            : await _apiContext.Contacts.WithAttributeValues().GetAllAsync(Request);
        
        var contactVMs = contacts.Content.Where(c => values.Any(v => v == c.Id)).Select(c => mapper.Map<ContactVM>(c)).ToList();
        return Json(contactVMs);
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewPersonAssignedContactList)]
    public async Task<JsonResult> GetContacts(Guid id, [DataSourceRequest] DataSourceRequest request)
    {
        IMapper mapper = this.mapper;
        // Contacts assigned to the person id are loaded in full, then paged in memory by the grid
        // request.
        var list = await _apiContext.Contacts.GetAllForPersonAsync(id);
        List<ContactVM>? contactQuery = mapper.Map<List<ContactVM>>(list);
        return Json(contactQuery.ToDataSourceResult(request));
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditContact)]
    public async Task<ActionResult> Edit(Guid contactId)
    {
        // The form needs three inputs: the contact with its attribute values, the default form's
        // attributes, and the cached dictionary definitions that feed dictionary-type fields.
        ContactDto contact = await _apiContext.Contacts.WithAttributeValues().GetAsync(contactId);
        var contactFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact);
        
        IMapper mapper = this.mapper;
        var dirDefs = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
        ContactFormVM model = new(contactFormAttributes, contact, dirDefs, this.mapper);
        await model.Translate(translationService);
        return PartialView("Edit", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditContact)]
    public async Task<IActionResult> Edit(ContactFormVM model)
    {
        // Attribute-level errors must go into ModelState before IsValid is checked, or they would
        // not block the update.
        model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

        if (!ModelState.IsValid)
        {
            IMapper mapper = this.mapper;
            // The re-rendered form needs each attribute's dictionary definition. The definitions
            // are re-attached by DictionaryDefinitionId from the cached list, and a null
            // Attributes collection is replaced by an empty one so the loop can run.
            var dirDefs = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            model.Attributes ??= new List<FormAttributeValueVM>();
            foreach (var av in model.Attributes)
            {
                av.Attribute.DictionaryDefinition = dirDefs.FirstOrDefault(d =>
                    d.Id == av.Attribute.DictionaryDefinitionId);
            }
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            UpdateContactCommand command = new();
            command.AttributeValues = model.MappAttributes(this.mapper);
            // A missing ContactId becomes Guid.Empty through GetValueOrDefault.
            var result = await _apiContext.Contacts.UpdateAsync(command, model.ContactId.GetValueOrDefault());
            // 422 is checked first because it also satisfies the general >= 400 test below. Its
            // first message is turned into per-attribute validation errors.
            if (result.StatusCode == HttpStatusCode.UnprocessableEntity)
            {
                model.ApplyAttributeValidationErrors(
                    BusinessObjectType.Contact,
                    ModelState,
                    _sharedLocalizer,
                    result.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                return await JsonNotSucceedEditPartial(model);
            }
            // Any other failing status, such as 404 or 500, becomes a form-level error. The text
            // is the first API message, or the status name such as NotFound when there is none.
            if (result.StatusCode >= HttpStatusCode.BadRequest)
            {
                ModelState.AddModelError("", result.Metadata?.Messages?.FirstOrDefault()?.Message ?? result.StatusCode.ToString());
                return await JsonNotSucceedEditPartial(model);
            }
        }
        catch (Exception ex)
        {
            // On an exception the Edit view is rendered to a string here, and the exception
            // message shows as a form-level error.
            ModelState.AddModelError("", ex.Message);
            string html = await this.RenderViewAsync(nameof(Edit), model);
            return Json(new { Succeed = false, Html = html });
        }

        return Json(new { Succeed = true });
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddContact)]
    public async Task<ActionResult> Create(List<Guid>? organizationIds = null, string contactName = "", bool showOrganizationSelection = true)
    {
        // Only the first of organizationIds becomes the preselected organization. contactName is
        // written into the attribute whose SystemAttributeCode is ContactName.
        var contactFormAttributes = await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact);
        
        var dirDefs =  mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
        ContactFormVM model = new(contactFormAttributes,dirDefs,mapper)
        {
            ShowOrganizationSelection = showOrganizationSelection,
            OrganizationId = organizationIds?.FirstOrDefault()
        };
        model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.ContactName).StringValue = contactName;
        await model.Translate(translationService);
        return PartialView("Create", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddContact)]
    public async Task<IActionResult> Create(ContactFormVM model)
    {
        model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

        if (!ModelState.IsValid)
        {
            IMapper mapper = this.mapper;
            // Re-attaches the dictionary definitions before re-rendering, the same way as in the
            // Edit post.
            var dirDefs = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            model.Attributes ??= new List<FormAttributeValueVM>();
            foreach (var av in model.Attributes)
            {
                av.Attribute.DictionaryDefinition = dirDefs.FirstOrDefault(d =>
                    d.Id == av.Attribute.DictionaryDefinitionId);
            }
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            CreateContactCommand command = new();
            command.AttributeValues = model.MappAttributes(mapper);
            // Only a 201 Created response supplies the new id, which is stored on the model for
            // the assignment step and for the response.
            var result = await apiContext.Contacts.CreateAsync(command);
            if (result.StatusCode == HttpStatusCode.Created)
            {
                model.ContactId = result.Content.Id;
            }
            else
            {
                if (result.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(
                        BusinessObjectType.Contact,
                        ModelState,
                        _sharedLocalizer,
                        result.Metadata.Messages.FirstOrDefault()?.Message ?? "");
                    return await JsonNotSucceedCreatePartial(model);
                }
                // For other statuses ApplyModelErrors translates the result into ModelState. If it
                // adds no error, execution continues to the organization assignment.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }

            // The organization link is a separate call made after creation, and its result is not
            // inspected. An exception from it is caught below, and the answer reports failure even
            // though the contact was created.
            if (model.OrganizationId.HasValue)
            {
                var assignmentCommand = new AssignContactToOrganizationCommand
                {
                    ContactId = model.ContactId.Value,
                    OrganizationId = model.OrganizationId.Value
                };

                await apiContext.OrganizationContacts.AssignAsync(assignmentCommand); 
            }
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            string html = await this.RenderViewAsync(nameof(Create), model);
            return Json(new { Succeed = false, Html = html });
        }

        // The new ContactId is returned so the calling page can refer to the created contact.
        return Json(new { Succeed = true, ContactId = model.ContactId });
    }

    [HttpGet]
    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public IActionResult Assign()
    {
        return PartialView("~/Views/Partial/Contacts/AssigningContactView.cshtml");
    }
    
    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<IActionResult> GetContactBlock(Guid? contactId, bool? @readonly = false)
    {
        ContactVM? contact = null;
        // A null readonly flag counts as false.
        var readonly1 = @readonly.HasValue && @readonly.Value;
        
        if (contactId.HasValue)
        {
            // Read access to this particular contact is checked before it is loaded. If access is
            // denied, the user gets a warning notification and the action returns 403.
            var hasAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Contact, contactId!.Value, AccessLevel.Read);
            if (!hasAccess)
            {
                await Notify(this._sharedLocalizer["Insufficient data access level to perform the action"].Value, ResultMessageLevel.Warning);
                return Forbid();
            }
            
            var contactDto = await _apiContext.Contacts.GetAsync(contactId.Value);
            contact = this.mapper.Map<ContactVM>(contactDto);
            contact.Readonly = readonly1;
        }
        else
        {
            // Without an id, the block is built from a template for a contact not yet chosen.
            contact =  ContactVM.BuildTemplate(readonly1);
        }
        
        return PartialView("../Partial/Contacts/ContactBlockView", contact);
    }
    
    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<IActionResult> GetContactListBlockView(Guid? organizationId, Guid? personId)
    {
        // organizationId wins when both ids are given. With neither, the view receives a null
        // model.
        List<ContactVM>? contacts = null;

        if (organizationId.HasValue)
        {
            var contactDto = await _apiContext.Contacts.GetAllForOrganizationAsync(organizationId.Value);
            contacts = mapper.Map<List<ContactVM>>(contactDto);
        }
        else if (personId.HasValue)
        {
            var contactDto = await _apiContext.Contacts.GetAllForPersonAsync(personId.Value);
            contacts = mapper.Map<List<ContactVM>>(contactDto);
        }

        return PartialView("../Partial/Contacts/ContactListBlockView", contacts);
    }
    
    [AuthorizePolice(PermissionCode.PossibilityToRemoveContact)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var result = await _apiContext.Contacts.RemoveAsync(id);
        // 409 means the contact still belongs to an organization, and the action answers Conflict
        // after a warning.
        if (result.StatusCode == HttpStatusCode.Conflict)
        {
            await Notify(this._localizer["Contact cannot be removed because it belongs to the organization."].Value, ResultMessageLevel.Warning);
            return Conflict();
        }
        // A 500 from the API also produces a warning, but the action answers NoContent, the same
        // as a successful removal.
        if (result.StatusCode == HttpStatusCode.InternalServerError)
        {
            await Notify(this._localizer["Сontact cannot be removed because it is in use."].Value, ResultMessageLevel.Warning);
            return NoContent();
        }
        // Any other status besides 204 becomes BadRequest.
        if (result.StatusCode != HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

        return NoContent();
    }
    
    /// <summary>
    /// This method is called when selecting a contact
    /// </summary>
    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<IActionResult> Select(Guid? viewDefinitionId, List<Guid> organizationIds)
    {
        // The selection grid uses the contact form's attributes with filtering enabled and is
        // limited to the given organizations. A missing view definition falls back to an empty
        // one.
        ContactSelectGridVM grid = new ContactSelectGridVM("SelectionGrid", 
            (await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).ToList(), disableFiltering: false, false, organizationIds: organizationIds.ToList())
        {
            SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new UIViewDefinitionVM()
        };
        return PartialView(new SelectItemsFormVM { Grid = grid, ViewDefinitionId = viewDefinitionId });
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
    public async Task<IActionResult> Select(SelectItemsFormVM model)
    {
        if (!ModelState.IsValid)
        {
            // On invalid input the grid is rebuilt without the organization restriction, and the
            // Select view is returned as a failed JSON partial.
            var grid = new ContactSelectGridVM("SelectionGrid", 
                (await apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact)).Select(c => c.Attribute).ToList(), disableFiltering: false);
            grid.SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new UIViewDefinitionVM();
            model.Grid = grid;
            return await JsonNotSucceedPartial(nameof(Select), model);
        }
        // On success the posted selection is echoed back unchanged for the caller to use.
        return Json(new { Succeed = true, SelectedItems = model.SelectedItems });
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewFormList)]
    public IActionResult SelectContact([FromQuery] List<Guid> contactIds)
    {
        // The posted contact ids become the choices offered in the view model.
        return PartialView(new SelectContactForEditVM(contactIds));
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToPreviewFormList)]
    public async Task<IActionResult> SelectContact(SelectContactForEditVM model)
    {
        if (!ModelState.IsValid)
        {
            // The form is re-rendered with its validation errors and returned as HTML in a failed
            // JSON answer.
            string html = await this.RenderViewAsync(nameof(SelectContact), model);
            return Json(new { Succeed = false, Html = html });
        }

        return Json(new { Succeed = true, SelectedContactId = model.SelectedContactId });
    }
}
