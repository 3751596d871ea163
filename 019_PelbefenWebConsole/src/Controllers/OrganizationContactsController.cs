/*
 * Manages the contacts linked to an organization through partial-view forms. GET actions build a
 * view model and return a partial view. POST actions call the API through apiContext and answer
 * with JSON: either areValid true, or areValid false plus the re-rendered form HTML with its
 * validation messages. Create makes a new contact from the default contact form, with its name
 * prefilled from the organization. Select links an existing contact that belongs to no
 * organization. Remove unlinks a contact and maps the API status to an HTTP result.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class OrganizationContactsController : BaseHorizonController
    {
        private readonly TranslationService translationService;

        public OrganizationContactsController(ApiContext apiContext, NotificationService notifficationService, AutoMapper.IMapper mapper, TranslationService translationService) : base(apiContext, notifficationService, mapper)
        {
            this.translationService = translationService;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContactsList)]
        public async Task<IActionResult> Create(Guid organizationId)
        {
            // Loads the attribute set of the default Contact form and the cached dictionary
            // definitions; OrganizationContactVM uses both to build the form's fields.
            var contactFormAttributes = await this.apiContext.FormAttributeClient.GetAllForDefaultFormAsync(FormDefinitionType.Contact);

            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await this.apiContext.CachedDictionaryDefinitions.GetAllAsync());

            // The organization is loaded only so its name can prefill the contact name field.
            var organization = await this.apiContext.Organizations.GetAsync(organizationId);

            var contact = new OrganizationContactVM(organizationId, contactFormAttributes, dictionaries, mapper);
            // The Any check guarantees FirstOrDefault finds a match; without it a form lacking the
            // ContactName system attribute would dereference null.
            if (contact.Contact.Attributes.Any(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.ContactName))
            {
                contact.Contact.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.ContactName).StringValue = organization.Name;
            }
            // Translation runs after prefilling and just before rendering, so the partial view
            // receives translated text.
            await contact.Translate(translationService);
            return PartialView("Create", contact);
        }
        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContactsList)]
        public async Task<IActionResult> Create(ContactFormVM model, Guid OrganizationId)
        {
            // On invalid input the Create view is rendered to a string, so the caller receives the
            // form with its validation messages inside the JSON reply.
            if (!ModelState.IsValid)
            {
                string html = await this.RenderViewAsync("Create", model, true);
                return Json(new { areValid = false, html });
            }
            try
            {
                // One API call both creates the contact and links it to the organization; the
                // attribute values come from mapping the posted form model.
                await this.apiContext.OrganizationContacts.CreateAsync(new()
                {
                    OrganizationId = OrganizationId,
                    Contact = new()
                    {
                        AttributeValues = model.MappAttributes(this.mapper)
                    }
                });
            }
            catch (Exception ex)
            {
                // Any API or mapping failure becomes a form-level error (empty key) and is shown
                // in the re-rendered form instead of surfacing as a server error.
                ModelState.AddModelError("", ex.Message);
                string html = await this.RenderViewAsync("Create", model, true);
                return Json(new { areValid = false, html });
            }


            return Json(new { areValid = true });

        }

        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContactsList)]
        public async Task<IActionResult> Select(Guid organizationId)
        {
            // Only contacts not assigned to any organization are offered, so a contact cannot be
            // picked twice.
            var model = new SelectOrganizationContactVM
            {
                ContactTemplate = ContactVM.BuildTemplate(false),
                OrganizationId = organizationId,
                ContactList = mapper.Map<List<ContactVM>>(await apiContext.Contacts.GetAllNotAssignedToAnyOrganization())
            };
            return PartialView("Select", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationContactsList)]
        public async Task<IActionResult> Select(SelectOrganizationContactVM model)
        {
            // The candidate list and template are not posted back, so they are rebuilt before any
            // rendering; without this the re-rendered Select view would have no list.
            model.ContactList = mapper.Map<List<ContactVM>>(await apiContext.Contacts.GetAllNotAssignedToAnyOrganization());
            if (model.ContactTemplate == null)
                model.ContactTemplate = ContactVM.BuildTemplate(false);
            if (!ModelState.IsValid)
            {
                string html = await this.RenderViewAsync("Select", model, true);
                return Json(new { areValid = false, html });
            }
            try
            {

                // If ContactId is null while model state is still valid, .Value throws
                // InvalidOperationException inside the try, and the catch shows its message as a
                // form error.
                await this.apiContext.OrganizationContacts.AssignAsync(new() { ContactId = model.ContactId.Value, OrganizationId = model.OrganizationId });

            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                string html = await this.RenderViewAsync("Select", model, true);
                return Json(new { areValid = false, html });
            }
            return Json(new { areValid = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveOrganizationAssignedContact)]
        public async Task<IActionResult> Remove(Guid organizationId, Guid contactId)
        {
            // Only 204 NoContent from the API counts as success; any other status, including
            // errors, produces an empty 400 response.
            var statusCode = await apiContext.OrganizationContacts.RemoveAsync(organizationId, contactId);
            if (statusCode != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

    }
}
