/*
 * Models a contact for the console's modal views and grid rows. It copies the scalar fields from a
 * ContactDto, derives display strings for the phones, the address and the linked organizations,
 * and can build a placeholder template whose text fields hold "...". GetAttributes describes the
 * contact's built-in string fields as attribute definitions for the given languages.
 * OrganizationContactVM pairs an organization id with a ContactFormVM and passes translation on to
 * that form.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Settings;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Contact
{
    public class ContactVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required.")]
        public string Name { get; set; }

        [Display(Name = "Email")]
        public string? EmailAddress { get; set; }

        [Display(Name = "Proxy email addresses")]
        public string? ProxyEmailAddresses { get; set; }

        [Display(Name = "Mobile phone")]
        public string? MobilePhone { get; set; }

        [Display(Name = "Stationary phone")]
        public string? StationaryPhone { get; set; }

        [Display(Name = "City")]
        public string? AddressCity { get; set; }

        [Display(Name = "Street")]
        public string? AddressStreet { get; set; }

        [Display(Name = "Zip Code")]
        public string? AddressZipCode { get; set; }

        [Display(Name = "Province")]
        public string? AddressProvince { get; set; }

        [Display(Name = "Country")]
        public string? AddressCountry { get; set; }
        [Display(Name = "Description")]
        public string? Description { get; set; }
        [Display(Name = "Organizations")]
        public string? OrganizationsFormatted => string.Join(", ", Organizations.Select(x => x.Name));
        [Display(Name = "Organizations")]
        public List<OrganizationDto> Organizations { get; set; } = new();



        /// <summary>
        /// Selects the Contacts/ContactView view through the base constructor. BuildTemplate builds
        /// on this constructor.
        /// </summary>
        public ContactVM() : base("Contacts/ContactView")
        {
        }

        /// <summary>
        /// Copies the scalar contact fields from the DTO. Organizations stays an empty list and
        /// Values stays null, so callers fill them if they need them. ProxyEmailAddresses,
        /// WWWAddress and ExternalKey are not assigned here and keep their defaults.
        /// </summary>
        public ContactVM(ContactDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            EmailAddress = dto.EmailAddress;
            MobilePhone = dto.MobilePhone;
            StationaryPhone = dto.StationaryPhone;
            AddressCity = dto.AddressCity;
            AddressStreet = dto.AddressStreet;
            AddressZipCode = dto.AddressZipCode;
            AddressProvince = dto.AddressProvince;
            AddressCountry = dto.AddressCountry;
            Description = dto.Description;
            FaxNumber = dto.FaxNumber;
        }

        /// <summary>
        /// Both phones non-empty gives "123;456", and only the mobile gives "123". Otherwise the
        /// stationary phone is used. Because ?? binds tighter than ?:, a null stationary phone with
        /// an empty mobile falls back to "" rather than null.
        /// </summary>
        [Display(Name = "Phone numbers")]
        public string? PhoneNumbers => !string.IsNullOrEmpty(MobilePhone) && !string.IsNullOrEmpty(StationaryPhone) ? MobilePhone + ";" + StationaryPhone : (!string.IsNullOrEmpty(MobilePhone) ? MobilePhone : StationaryPhone) ?? "";

        /// <summary>
        /// Null parts interpolate as empty text, so the separators stay. For example, City "Oslo",
        /// Street "Main 1", Zip "0150", no Province and Country "NO" give "Oslo Main 1 0150,  NO".
        /// With every part null the result is "  , " and not null.
        /// </summary>
        [Display(Name = "Address")]
        public string? Address => $"{AddressCity} {AddressStreet} {AddressZipCode}, {AddressProvince} {AddressCountry}";
        [Display(Name = "FaxNumber")]
        public string? FaxNumber { get; set; }

        [Display(Name = "WWW Address")]
        public string? WWWAddress { get; set; }

        [Display(Name = "External Key")]
        public string? ExternalKey { get; set; }

        /// <summary>
        /// Kept out of Newtonsoft.Json serialization, so it affects only the rendered view. In this
        /// class, only BuildTemplate sets it.
        /// </summary>
        [JsonIgnore]
        public bool Readonly { get; set; } = false;
        /// <summary>
        /// Has no initializer, so it is null until a caller assigns a dictionary.
        /// </summary>
        public Dictionary<string, ContactAttributeValueVM> Values { get; set; }

        /// <summary>
        /// Fills most text fields with "..." so that a view can render the layout without real
        /// data. Id stays null and Organizations stays empty, and the flag sets only Readonly.
        /// </summary>
        public static ContactVM BuildTemplate(bool @readonly = false)
        {
            return new ContactVM()
            {
                Name = "...",
                EmailAddress = "...",
                MobilePhone = "...",
                StationaryPhone = "...",
                AddressCity = "...",
                AddressStreet = "...",
                AddressZipCode = "...",
                AddressProvince = "...",
                AddressCountry = "...",
                Description = "...",
                FaxNumber = "...",
                WWWAddress = "...",
                Readonly = @readonly,
            };
        }

        /// <summary>
        /// The local iterator is materialized with ToList, so each call returns a new list of
        /// twelve definitions, all of the String type. Every definition gets the same language
        /// list. Names come from nameof, so renaming one of the properties also changes the
        /// attribute name produced here.
        /// </summary>
        public static List<AttributeDefinitionVM> GetAttributes(List<LanguageCode> avalaibleLanguages)
        {
            return GetAttributes().ToList();

            IEnumerable<AttributeDefinitionVM> GetAttributes()
            {
                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(Name),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(EmailAddress),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(MobilePhone),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(StationaryPhone),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(AddressCity),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(AddressStreet),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(AddressZipCode),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(AddressProvince),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(AddressCountry),
                };

                // Uses the DTO's member, which yields "Description", the same text as this class's
                // own property name.
                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(ContactDto.Description)
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(FaxNumber),
                };

                yield return new AttributeDefinitionVM(avalaibleLanguages)
                {
                    DataTypeId = AttributeDataType.String,
                    Name = nameof(WWWAddress),
                };
            }
        }
    }

    public class OrganizationContactVM : ModalContentVM
    {
        public Guid OrganizationId { get; set; }
        public ContactFormVM Contact { get; set; }
        public OrganizationContactVM() : base("Contacts/OrganizationContactView") { }

        /// <summary>
        /// Builds a new ContactFormVM from the form attributes, the optional dictionaries and the
        /// mapper. It uses the same view as the parameterless constructor.
        /// </summary>
        public OrganizationContactVM(Guid organizationId, List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM>? dictionaries, AutoMapper.IMapper mapper) : base("Contacts/OrganizationContactView")
        { // for views/translated columns
            this.OrganizationId = organizationId;
            Contact = new ContactFormVM(attributeList, dictionaries, mapper);

        }


        /// <summary>
        /// Keeps the caller's form instance rather than building a new one.
        /// </summary>
        public OrganizationContactVM(Guid organizationId, ContactFormVM contact) : base("Contacts/OrganizationContactView")
        { // for Translations
            this.OrganizationId = organizationId;
            Contact = contact;
        }

        /// <summary>
        /// Returns the form's own translation task unchanged, so awaiting it waits for
        /// Contact.Translate to finish.
        /// </summary>
        public Task Translate(TranslationService translationService)
        { // needed for not default language in session but different one chosen, so its needed to create new controls with translated values
            return Contact.Translate(translationService);
        }
    }
}
