/*
 * Modal content that pairs a person id with a contact form; every constructor passes
 * "Contacts/PersonContactView" to the base. The second constructor builds the form from attribute
 * and dictionary definitions, and the third wraps an existing form.
 */
using AutoMapper;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class PersonContactVM : ModalContentVM
    {
        public PersonContactVM() : base("Contacts/PersonContactView")
        {
        }

        public PersonContactVM(Guid personId, List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base("Contacts/PersonContactView")
        {
            PersonId = personId;
            Contact = new ContactFormVM(attributeList, dictionaries, mapper);
        }

        public PersonContactVM(Guid personId, ContactFormVM contact) : base("Contacts/PersonContactView")
        {
            PersonId = personId;
            Contact = contact;
        }

        public Guid PersonId { get; set; }

        public ContactFormVM Contact { get; set; }

        /// <summary>
        /// Requires Contact to be set, because the parameterless constructor leaves it null.
        /// </summary>
        public async Task Translate(TranslationService? translationService)
        {
            await Contact.Translate(translationService);
        }
    }
}
