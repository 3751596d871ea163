/*
 * Builds the person form model. One constructor leaves the form empty, one fills attribute slots
 * for a new person, and one fills them from an existing PersonDto. Both filling constructors use
 * the same per-attribute steps, and the existing-person path reads each slot's value through
 * ToFormAttributeValue. MapBaseData copies plain person fields into the properties at the end of
 * the class. The command and attribute builders then read those properties back when the form is
 * submitted.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserLogin;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.Person;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Person;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonFormVM : ModalAttributeContentVM
    {
        /// <summary>
        /// Only the view path reaches the base here, and no attribute slots are built.
        /// </summary>
        public PersonFormVM() : base("Persons/PersonView")
        {
        }

        /// <summary>
        /// Each FormAttributeDto becomes one FormAttributeValueVM with empty values, in the order
        /// of attributeList.
        /// </summary>
        public PersonFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, Guid tenantId) : base(attributeList, dictionaries, mapper, "Persons/PersonView")
        {
            this.Attributes = [];
            foreach (FormAttributeDto attribute in attributeList)
            {
                var item = mapper.Map<FormAttributeValueVM>(attribute);
                // The index is taken before Add, so it is the slot's zero-based position; for
                // example, the third attribute gets 2.
                item.AttributeIndex = this.Attributes.Count;
                item.LayoutOrderIndex = attribute.LayoutOrderIndex;
                item.FormAttributeTabId = attribute.FormAttributeTabId;
                item.LayoutSectionNumber = attribute.LayoutSectionNumber;
                ApplyControlOptions(attribute, item);

                // FirstOrDefault leaves DictionaryDefinition null when no dictionary has a
                // matching id. A null dictionaries list skips the lookup entirely.
                if (dictionaries != null) item.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
                // A new person has no stored photo yet, so the photo slot always gets an upload
                // control without a file id.
                if (item.Attribute.SystemAttributeCode == SystemAttributeCode.PersonPhoto) item.ImageUpload = new ImageUploadVM("Persons", tenantId, ImageContainerSize.Large);
                this.Attributes.Add(item);
            }
        }

        /// <summary>
        /// Same loop as the constructor above, but each slot is filled with the person's current
        /// value through ToFormAttributeValue.
        /// </summary>
        public PersonFormVM(List<FormAttributeDto> attributeList, PersonDto person, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, Guid tenantId) : base(attributeList, person, dictionaries, mapper, "Persons/PersonView")
        {
            this.Attributes = [];
            foreach (FormAttributeDto attribute in attributeList)
            {
                var item = this.ToFormAttributeValue(attribute, person, mapper);
                item.AttributeIndex = this.Attributes.Count;
                item.LayoutOrderIndex = attribute.LayoutOrderIndex;
                item.FormAttributeTabId = attribute.FormAttributeTabId;
                item.LayoutSectionNumber = attribute.LayoutSectionNumber;
                ApplyControlOptions(attribute, item);

                if (dictionaries != null) item.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == item.Attribute.DictionaryDefinitionId);
                if (item.Attribute.SystemAttributeCode == SystemAttributeCode.PersonPhoto)
                {
                    // IdValue holds PhotoFileResourceId, set in ToFormAttributeValue. When it is
                    // present, the upload control opens on the existing file; otherwise it starts
                    // empty.
                    item.ImageUpload = item.IdValue != null
                        ? new ImageUploadVM(item.IdValue, "Persons", tenantId, ImageContainerSize.Large, "")
                        : new ImageUploadVM("Persons", tenantId, ImageContainerSize.Large);
                }
                this.Attributes.Add(item);
            }
        }

        /// <summary>
        /// The dto must be a PersonDto, because any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override void MapBaseData(BaseDto dto)
        {
            var person = (PersonDto)dto;

            this.PersonId = person.Id;
            this.FirstName = person.FirstName;
            this.LastName = person.LastName;
            this.Disabled = person.Disabled;

            // Deputy entries with a null DeputyId are dropped, so the list holds only real ids.
            this.DeputyManagerIds = person.DeputyManagers.Where(x => x.DeputyId != null).Select(x => (Guid)x.DeputyId).ToList();
            this.EmploymentEnd = person.EmploymentEnd;
            this.EmploymentStart = person.EmploymentStart;
            this.Notes = person.Notes;
            this.IsVIP = person.IsVIP;
        }

        /// <summary>
        /// The slot's layout and definition come from the mapper. Exactly one branch then writes
        /// the value, chosen by the attribute's system code; for example, PersonIsVIP puts
        /// person.IsVIP into BitValue. Attributes with no system code fall to the last branch.
        /// </summary>
        public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper)
        {
            var item = mapper.Map<FormAttributeValueVM>(a);
            var person = (PersonDto)dto;

            if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonEmploymentEndDate)
            {
                item.DateTimeValue = person.EmploymentEnd;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonEmploymentStartDate)
            {
                item.DateTimeValue = person.EmploymentStart;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonDeputies)
            {
                // A null DeputyManagers list leaves IdValueList as the mapper set it.
                if (person.DeputyManagers != null)
                {
                    item.IdValueList = person.DeputyManagers.Where(x => x.DeputyId != null).Select(x => (Guid)x.DeputyId!).ToList();
                }
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonContacts)
            {
                if (person.Contacts != null)
                {
                    item.IdValueList = person.Contacts.Select(x => x.Id).ToList();
                }
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonIdentificationNumber)
            {
                item.StringValue = person.IdentificationNumber;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonNationalIdNumber)
            {
                item.StringValue = person.NationalIdNumber;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonNotes)
            {
                item.StringValue = person.Notes;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonExternalKey)
            {
                item.StringValue = person.ExternalKey;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonIsVIP)
            {
                item.BitValue = person.IsVIP;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonPhoto)
            {
                item.IdValue = person.PhotoFileResourceId;
            }
            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonUserLogin)
            {
                var ids = new List<Guid>();

                // Login ids from every identity are flattened into one list. A null identity list
                // or null login list adds nothing, which leaves the list empty rather than null.
                person.UserIdentity?.ForEach(ui => ui.UserLogin?.ForEach(ul => ids.Add(ul.Id)));
                item.IdValueList = ids;
                // The login and organization branches also put the person's own id in IdValue,
                // next to the related ids.
                item.IdValue = person.Id;
            }

            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonOrganizationPerson)
            {
                // Unlike the login branch, a null OrganizationPerson list leaves IdValueList null.
                item.IdValueList = person.OrganizationPerson?.Select(x => x.Id).ToList();
                item.IdValue = person.Id;
            }

            else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.PersonLanguage)
            {
                // The language enum is stored as its integer value, the same form as the numeric
                // option values in AvalaibleLanguages.
                item.NumericValue = (int)person.Language;
            }

            else
            {
                // Custom attributes are matched by attribute id among the person's stored values.
                // When none matches, v is null and every value field below becomes null, replacing
                // whatever the mapper put there.
                var v = person.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
                item.DateTimeValue = v?.DateTimeValue;
                item.BitValue = v?.BitValue;
                item.DictionaryValueId = v?.DictionaryValueId;
                item.DictionaryValueIds = v?.DictionaryValueIds;
                // The stored numeric value is narrowed to float to fit the slot's NumericValue.
                item.NumericValue = (float?)v?.NumericValue;
                item.StringValue = v?.StringValue;
                item.StringValueList = v?.StringValueList;
                item.DecimalValue = v?.DecimalValue;
                 
            }


            return item;
        }

        /// <summary>
        /// Only the names, Disabled, the configuration item flag and the organization are sent.
        /// VIP and employment start go as system attributes (GetSystemAttributeValues), deputies
        /// as the form's PersonDeputies attribute.
        /// </summary>
        public CreatePersonCommand GetCreatePersonCommand()
        {
            // The command is built only from the properties filled by MapBaseData or by form
            // binding, not from the attribute slots.
            CreatePersonCommand cmd = new()
            {
                FirstName = this.FirstName,
                LastName = this.LastName,
                Disabled = this.Disabled,
                AddNewConfigurationItemOfPersonType = this.AddNewConfigurationItemOfPersonType,
                OrganizationId = this.OrganizationId
            };

            return cmd;
        }

        /// <summary>
        /// PersonId must be set, by MapBaseData or by binding, because .Value on a null PersonId
        /// throws InvalidOperationException.
        /// </summary>
        public UpdatePersonCommand GetUpdatePersonCommand()
        {
            var cmd = new UpdatePersonCommand()
            {
                Id = this.PersonId.Value,
                FirstName = this.FirstName,
                LastName = this.LastName,
                Disabled = this.Disabled,
            };

            return cmd;
        }

        /// <summary>
        /// VIP and employment start as the person's system attributes, found by their codes among
        /// the given definitions.
        /// </summary>
        public List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> GetSystemAttributeValues(List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> definitions)
        {
            // First throws InvalidOperationException if the definitions lack either system code.
            // The list is always two entries: VIP as a bit, then employment start as a date.
            return
            [
                new() { AttributeId = definitions.First(x => x.SystemAttributeCode == SystemAttributeCode.PersonIsVIP).Id, DataType = (int)AttributeDataType.Bit, BitValue = this.IsVIP },
                new() { AttributeId = definitions.First(x => x.SystemAttributeCode == SystemAttributeCode.PersonEmploymentStartDate).Id, DataType = (int)AttributeDataType.DateTime, DateTimeValue = this.EmploymentStart },
            ];
        }

        /// <summary>
        /// The property is nullable so that binding accepts a missing value; Required then reports
        /// it with this message during model validation.
        /// </summary>
        [Display(Name = "First name")]
        [Required(ErrorMessage = "First name is required!")]
        public string? FirstName { get; set; }

        [Display(Name = "Last name")]
        [Required(ErrorMessage = "Last name is required!")]
        public string? LastName { get; set; }

        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }

        /// <summary>
        /// Filled by MapBaseData. No command or attribute builder in this class reads it.
        /// </summary>
        [Display(Name = "Employment end")]
        public DateTime? EmploymentEnd { get; set; }

        [Display(Name = "Employment start")]
        public DateTime? EmploymentStart { get; set; }

        /// <summary>
        /// Filled by MapBaseData with only the non-null deputy ids.
        /// </summary>
        [Display(Name = "Deputy managers")]
        public List<Guid>? DeputyManagerIds { get; set; }

        /// <summary>
        /// Passed to CreatePersonCommand only, and never read by the update command.
        /// </summary>
        public bool AddNewConfigurationItemOfPersonType { get; set; }
        public Guid? OrganizationId { get; set; }
        /// <summary>
        /// Null until MapBaseData or binding sets it; GetUpdatePersonCommand needs it to be
        /// present.
        /// </summary>
        public Guid? PersonId { get; set; }
        [Display(Name = "Notes")]
        public string? Notes { get; set; }
        [Display(Name = "VIP")]
        public bool IsVIP { get; set; }
        /// <summary>
        /// Option values are the strings "0" to "2" with short language labels. The "Value" and
        /// "Text" arguments name the SelectListItem properties that supply each option's value and
        /// label.
        /// </summary>
        public SelectList AvalaibleLanguages { get; set; } = new SelectList(new SelectListItem[]
        {
            new SelectListItem("EN", "0"),
            new SelectListItem("PL", "1"),
            new SelectListItem("DE", "2"),
        }, "Value", "Text");
    }
}
