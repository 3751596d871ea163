/*
 * Lets a user attach contacts to a person, either by creating a new contact from the default
 * contact form or by picking one that is not yet assigned to anyone, and detach them again. It
 * also renders a tooltip list of a person's contacts. All data goes through ApiContext clients.
 * The modal POST actions answer with {result = true}, or with {result = false, html} holding the
 * re-rendered form.
 */
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Contact;
using Microsoft.AspNetCore.Mvc;
using IMapper = AutoMapper.IMapper;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers;

public class PersonContactsController : Controller
{
    private ApiContext _apiContext;
    private readonly IMapper mapper;
    private readonly TranslationService translationService;

    public PersonContactsController(ApiContext apiContext, IMapper mapper, TranslationService translationService)
    {
        _apiContext = apiContext;
        this.mapper = mapper;
        this.translationService = translationService;
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddPersonAssignedContact)]
    public async Task<IActionResult> Create(Guid personId)
    {
        // The form is built from the attributes of the default Contact form definition plus all
        // dictionary definitions, mapped to view models before the model is constructed.
        var contactFormAttributes = await _apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact);
        var dictionaries = mapper.Map<List<Models.Settings.DirectoryDefinition.DictionaryDefinitionVM>>(await _apiContext.CachedDictionaryDefinitions.GetAllAsync());
        // The person is loaded only to prefill the contact name.
        var person = await _apiContext.Persons.GetAsync(personId);
        var model = new PersonContactVM(personId, contactFormAttributes, dictionaries, mapper);
        // If the form has a ContactName system attribute, the first one found gets the person's
        // full name as its starting value; forms without it are left blank.
        if (model.Contact.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.ContactName))
        {
            model.Contact.Attributes
                    .FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.ContactName)
                    .StringValue = person.FullName;
        }
        // Translation runs last, after the prefill, on the finished model.
        await model.Translate(translationService);
        return PartialView("Create", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddPersonAssignedContact)]
    public async Task<IActionResult> Create(ContactFormVM model, Guid PersonId)
    {
        if (!ModelState.IsValid)
        {
            var gridViewAsString = await this.RenderViewAsync("Create", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        try
        {
            // The contact and its assignment go out as one command: the attribute values mapped
            // from the form, nested inside a person-contact command keyed by PersonId, which
            // arrives as a separate form field and not from the model.
            var command = new DTO.Core.PersonContact.Commands.CreatePersonContactCommand
            {
                PersonId = PersonId,
                Contact = new DTO.Core.Contact.Commands.CreateContactCommand
                {
                    AttributeValues = model.MappAttributes(mapper)
                }
            };

            await _apiContext.PersonContacts.CreateAsync(command);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            var gridViewAsString = await this.RenderViewAsync("Create", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        return Json(new { result = true });
    }

    [AuthorizePolice(PermissionCode.PossibilityToAddPersonAssignedContact)]
    public async Task<IActionResult> Select(Guid personId)
    {
        // Only contacts not assigned to any person are offered, together with a template built by
        // BuildTemplate(true).
        SelectPersonContactVM model = new()
        {
            ContactTemplate = ContactVM.BuildTemplate(true),
            PersonId = personId,
            ContactList = mapper.Map<List<ContactVM>>(await _apiContext.Contacts.GetAllNotAssignedToAnyPerson())
        };

        return PartialView("Select", model);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddPersonAssignedContact)]
    public async Task<IActionResult> Select(SelectPersonContactVM model)
    {
        // The list is reloaded from the API on every post, so a re-rendered form always shows the
        // current unassigned contacts.
        model.ContactList = mapper.Map<List<ContactVM>>(await _apiContext.Contacts.GetAllNotAssignedToAnyPerson());

        // A post without a template gets the same one the GET action built, so the view can still
        // render.
        if (model.ContactTemplate == null)
        {
            model.ContactTemplate = ContactVM.BuildTemplate(true);
        }

        if (!ModelState.IsValid)
        {
            var gridViewAsString = await this.RenderViewAsync("Select", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        try
        {
            DTO.Core.PersonContact.Commands.AssignContactToPersonCommand model2 = new();
            // The nullable ContactId is cast inside the try, so submitting with no contact chosen
            // throws there and comes back as a form error.
            model2.ContactId = (Guid)model.ContactId;
            model2.PersonId = model.PersonId;
            await _apiContext.PersonContacts.AssignAsync(model2);
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            var gridViewAsString = await this.RenderViewAsync("Select", model, true);
            return Json(new { result = false, html = gridViewAsString });
        }

        return Json(new { result = true });
    }

    [AuthorizePolice(PermissionCode.PossibilityToRemovePersonAssignedContact)]
    public async Task<IActionResult> Remove(Guid personId, Guid contactId)
    {
        var result = await _apiContext.PersonContacts.RemoveAsync(personId, contactId);
        // Only 204 counts as success; anything else yields 400 with no user notification, unlike
        // removals in PersonAbsenceTypesController.
        if (result != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

        return NoContent();
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public async Task<ActionResult> PersonContactsTooltip(Guid? personId)
    {
        List<ContactVM> model = new List<ContactVM>();
        // With no personId the tooltip renders an empty list without calling the API.
        if (personId != null)
        {
            var response = await _apiContext.Contacts.GetAllForPersonAsync((Guid)personId);
            model = mapper.Map<List<ContactVM>>(response);
        }

        return PartialView("~/Views/Partial/Contacts/_PersonContactsTooltip.cshtml", model);
    }
}
