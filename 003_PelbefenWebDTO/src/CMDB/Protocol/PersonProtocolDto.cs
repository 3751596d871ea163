/*
 * Person entry for protocols that extends the base person fields with lists of contacts,
 * organization memberships, assets and access permissions, all of them nullable. GetExample
 * returns a fully filled sample of this shape, in which flat fields such as department, job title
 * and structure names match the nested organization entry, so code or templates reading either
 * path see the same values. Each call allocates new objects and new Guids, so ids are never equal
 * across two calls.
 */
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class PersonProtocolDto : BasePersonProtocolDto
    {
        /// <summary>
        /// Chains explicitly to the base parameterless constructor, so any setup there runs before
        /// an object initializer sets properties.
        /// </summary>
        public PersonProtocolDto() : base() { }

        /// <summary>
        /// Each list is null unless set; the sample fills Contacts and OrganizationsPerson but
        /// leaves Assets and AccessPermissions null, so readers must handle both cases.
        /// </summary>
        public List<ContactProtocolDto>? Contacts { get; set; }
        public List<OrganizationPersonProtocolDto>? OrganizationsPerson { get; set; }
        public List<AssetProtocolDto>? Assets { get; set; }
        public List<AccessPermissionProtocolDto>? AccessPermissions { get; set; }

        /// <summary>
        /// Static methods bind to the type named at the call site, so
        /// PersonProtocolDto.GetExample() returns this richer sample, while a call made through
        /// BasePersonProtocolDto never reaches it.
        /// </summary>
        public static new PersonProtocolDto GetExample()
        {
            // Properties not named in this initializer keep their defaults; EmploymentEnd is set
            // to null explicitly, so the sample covers the case with no end date.
            return new PersonProtocolDto
            {
                Id = Guid.NewGuid(),
                FirstName = "Adam",
                LastName = "Kowal",
                FullName = "Adam Kowal",
                UserLogins = "akowal@techcorp.example",
                EmailAddress = "adam.kowal@techcorp.example",
                OrganizationalStructureName = "Dział IT",
                OrganizationalStructureFullPathName = "Dział IT",
                LocationStructureName = "Biuro Główne / 2 piętro / Pokój 2.14",
                LocationStructureFullPathName = "Biuro Główne / 2 piętro / Pokój 2.14",
                Department = "Infrastruktura IT",
                JobTitle = "Administrator Systemów",
                IdentificationNumber = "EMP-2025-0145",
                NationalIdNumber = "00000000000",
                EmploymentEnd = null,
                AttributeValues = new List<AttributeProtocolDto>
                {
                    new AttributeProtocolDto
                    {
                        // Each attribute pairs a Name key with a display Label and its Value, all
                        // as strings.
                        Name = "PersonWorkPhone",
                        Label = "Telefon służbowy",
                        Value = "+48 500 000 001"
                    },
                    new AttributeProtocolDto
                    {
                        Name = "PersonInternalNumber",
                        Label = "Numer wewnętrzny",
                        Value = "214"
                    }
                },
                Contacts = new List<ContactProtocolDto>
                {
                    new ContactProtocolDto
                    {
                        // Contacts carry their own Guid, address fields and a nested attribute
                        // list built the same way as the person-level AttributeValues.
                        Id = Guid.NewGuid(),
                        Name = "Marek Zieliński",
                        EmailAddress = "marek.zielinski@partnercorp.example",
                        MobilePhone = "+48 500 000 002",
                        StationaryPhone = "+48 22 000 00 01",
                        AddressCity = "Kraków",
                        AddressStreet = "ul. Przykładowa 7",
                        AddressZipCode = "30-702",
                        AddressProvince = "Małopolskie",
                        AddressCountry = "Polska",
                        Description = "Kontakt do opiekuna handlowego.",
                        AttributeValues = new List<AttributeProtocolDto>
                        {
                            new AttributeProtocolDto
                            {
                                // Contact attributes reuse the AttributeProtocolDto type used for
                                // the person's attributes.
                                Name = "ContactRole",
                                Label = "Rola",
                                Value = "Opiekun handlowy"
                            }
                        }
                    }
                },
                OrganizationsPerson = new List<OrganizationPersonProtocolDto>
                {
                    new OrganizationPersonProtocolDto
                    {
                        // The membership entry nests organization, organizational structure and
                        // location structure objects, each with a fresh Guid, alongside its own
                        // job title, department, cost center and company strings.
                        Id = Guid.NewGuid(),
                        JobTitle = "Administrator Systemów",
                        Department = "Infrastruktura IT",
                        Location = "Warszawa",
                        Organization = new OrganizationProtocolDto
                        {
                            Id = Guid.NewGuid(),
                            Name = "TechCorp Sp. z o.o.",
                            Description = "Firma technologiczna specjalizująca się w rozwiązaniach IT.",
                            Code = "TC2025",
                            NIP = "525-111-22-33",
                            AddressCity = "Warszawa",
                            AddressStreet = "ul. Testowa 12",
                            AddressZipCode = "00-123"
                        },
                        OrganizationalStructure = new OrganizationalStructureProtocolDto
                        {
                            Id = Guid.NewGuid(),
                            Name = "Dział IT",
                            FullPathName = "Dział IT",
                            Description = "Odpowiada za infrastrukturę i wsparcie techniczne."
                        },
                        LocationStructure = new LocationStructureProtocolDto
                        {
                            Id = Guid.NewGuid(),
                            Name = "Biuro Główne / 2 piętro / Pokój 2.14",
                            Description = "Stanowisko pracy Adama Kowala",
                            TerritorialCode = "WAW-002-214"
                        },
                        CostCenter = "CC-IT-2025",
                        Company = "TechCorp"
                    }
                }
            };
        }
    }
}
