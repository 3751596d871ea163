/*
 * Carries one person as flat nullable text fields, an optional employment end date and a list of
 * name, label and value attributes, all set from outside. It derives from the member-less
 * BaseProtocolObjectDto and is extended by DocumentProtocolDto. GetExample builds a filled sample
 * with a fresh Id on each call.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    /// <summary>
    /// Structure and location appear only as name strings, in short and full-path form, not as
    /// nested objects, so whoever fills them must keep them in step with the records they name.
    /// </summary>
    public class BasePersonProtocolDto : BaseProtocolObjectDto
    {
        public BasePersonProtocolDto()
        {
        }
        /// <summary>
        /// Guid.Empty until set, because the constructor does not generate it.
        /// </summary>
        public Guid Id { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? FullName { get; set; }
        public string? UserLogins { get; set; }
        public string? EmailAddress { get; set; }
        public string? OrganizationalStructureName { get; set; }
        public string? OrganizationalStructureFullPathName { get; set; }
        public string? LocationStructureName { get; set; }
        public string? LocationStructureFullPathName { get; set; }
        public string? Department { get; set; }
        public string? JobTitle { get; set; }
        public string? IdentificationNumber { get; set; }
        public string? NationalIdNumber { get; set; }
        /// <summary>
        /// Null when unset; nothing here compares it with the current date.
        /// </summary>
        public DateTime? EmploymentEnd { get; set; }

        /// <summary>
        /// DocumentProtocolDto declares its own property with this name, which hides this one, so
        /// the list read depends on the static type used.
        /// </summary>
        public List<AttributeProtocolDto>? AttributeValues { set; get; }

        /// <summary>
        /// Returns a new sample on every call: Id comes from NewGuid, EmploymentEnd stays null, and
        /// four attribute triples are added, each value a string.
        /// </summary>
        public static BasePersonProtocolDto GetExample()
        {
            return new BasePersonProtocolDto
            {
                Id = Guid.NewGuid(),

                FirstName = "Paweł",
                LastName = "Lisowski",
                FullName = "Paweł Lisowski",
                UserLogins = "plisowski@techcorp.example",
                EmailAddress = "pawel.lisowski@techcorp.example",
                OrganizationalStructureName = "Dział Bezpieczeństwa IT",
                OrganizationalStructureFullPathName = "Dział Bezpieczeństwa IT",
                LocationStructureName = "Biuro Główne / 5 piętro / Pokój 5.03",
                LocationStructureFullPathName = "Biuro Główne / 5 piętro / Pokój 5.03",
                Department = "Cyber Security",
                JobTitle = "Specjalista ds. Bezpieczeństwa IT",
                IdentificationNumber = "EMP-2025-0512",
                NationalIdNumber = "87032209877",
                EmploymentEnd = null,

                AttributeValues = new List<AttributeProtocolDto>
                {
                    new AttributeProtocolDto { Name = "PersonWorkPhone", Label = "Telefon służbowy", Value = "+48 603 987 654" },
                    new AttributeProtocolDto { Name = "PersonInternalNumber", Label = "Numer wewnętrzny", Value = "503" },
                    new AttributeProtocolDto { Name = "PersonOfficeHours", Label = "Godziny pracy", Value = "8:00 - 16:00" },
                    new AttributeProtocolDto { Name = "SecurityClearanceLevel", Label = "Poziom dostępu", Value = "Poufne" }
                }
            };
        }

    }
}
