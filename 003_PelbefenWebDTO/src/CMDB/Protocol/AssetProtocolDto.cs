/*
 * Carries one asset record as a flat set of nullable fields plus nested person, organization,
 * location, attribute, child-asset and hardware-scan objects, so a whole asset and what hangs off
 * it travel as one object graph. The class holds no logic. Every value is set from outside, apart
 * from GetExample, which builds a fully filled sample each time it is called. ChildAssets reuses
 * this same type, so the graph can nest to any depth. The nested person, contact and attribute
 * types come from the other files here. No field is checked against another, so ids, names and
 * nested objects stay consistent only if whoever fills them keeps them so.
 */
using Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{

    /// <summary>
    /// Derives from BaseProtocolObjectDto, which declares no members, so every property a reader
    /// sees on an asset is declared right here; the base only gives assets and persons a common
    /// type.
    /// </summary>
    public class AssetProtocolDto : BaseProtocolObjectDto
    {
        /// <summary>
        /// Sets nothing, so after construction Id is Guid.Empty and every other property, including
        /// every list and nested object, is null; code reading a fresh instance must check each one
        /// before use.
        /// </summary>
        public AssetProtocolDto()
        {
        }

        /// <summary>
        /// The only non-nullable identity field; the constructor does not generate it, so an
        /// instance that is never filled keeps Guid.Empty, which passes as a normal Guid to code
        /// that does not test for it.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Type name and description are plain text copies rather than a reference to a type
        /// record, so changing the type elsewhere does not update instances already built.
        /// </summary>
        public string? AssetTypeName { get; set; }
        public string? AssetTypeDescription { get; set; }
        /// <summary>
        /// Name is the display label and DNSName a separate host name; the example gives them
        /// different strings, so neither can stand in for the other.
        /// </summary>
        public string? Name { get; set; }

        public string? DNSName { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Two independent inventory numbers, one general and one financial; both are free text,
        /// and this class enforces no format or uniqueness on them.
        /// </summary>
        public string? InventoryNo { get; set; }
        public string? FinancialInventoryNo { get; set; }
        public string? Vendor { get; set; }
        public string? Distributor { get; set; }
        public string? SerialNo { get; set; }
        public string? PartNo { get; set; }
        public string? PurchaseInvoiceNo { get; set; }
        public DateTime? PurchaseDate { get; set; }
        /// <summary>
        /// Purchase amounts are float, so only about seven significant digits survive. In the
        /// example PurchaseVAT is a rate, not an amount, because 4200 net times 1.23 gives the 5166
        /// gross. Nothing here computes or checks gross from net and VAT.
        /// </summary>
        public float? PurchaseNetValue { get; set; }
        public float? PurchaseVAT { get; set; }
        public float? PurchaseGrossValue { get; set; }
        public string? IMEINo { get; set; }
        public string? IPv4Address { get; set; }
        public string? MacAddress { get; set; }
        public string? Model { get; set; }
        /// <summary>
        /// Manufacture, warranty and expiry dates are separate nullable values with no order
        /// enforced between them; the example sets the first two and leaves ExpiryDate null.
        /// </summary>
        public DateTime? ManufactureDate { get; set; }
        public DateTime? WarrantyExpired { get; set; }
        public DateTime? ExpiryDate { get; set; }
        /// <summary>
        /// Operating system name and version are held apart as free text, so a consumer that wants
        /// one string must join them itself.
        /// </summary>
        public string? OperatingSystem { get; set; }
        public string? OperatingSystemVersion { get; set; }
        public string? TeamViewerId { get; set; }
        public string? PhoneNumber { get; set; }
        /// <summary>
        /// Both review dates are nullable and independent; the example puts the next review one
        /// year after the last, but this class keeps no such rule.
        /// </summary>
        public DateTime? LastReviewDate { get; set; }
        public DateTime? NextReviewDate { get; set; }

        /// <summary>
        /// State name and colour travel as text only; the example colour is a hash-prefixed hex
        /// string, but no format is checked.
        /// </summary>
        public string? AssetStateName { get; set; }
        public string? AssetStateColor { get; set; }
        /// <summary>
        /// UsedById, OldUsedById and ManagedById are plain ids kept apart from the UsedBy,
        /// OldUsedBy and ManagedBy objects; nothing links them, so code must not assume UsedById
        /// equals UsedBy.Id or that one is set when the other is.
        /// </summary>
        public Guid? UsedById { get; set; }
        /// <summary>
        /// In the example this is one day before the current local time, so its Kind is Local,
        /// unlike UpdateDate.
        /// </summary>
        public DateTime? UsedByAssignmentDate { get; set; }
        public Guid? OldUsedById { get; set; }
        public Guid? ManagedById { get; set; }

        /// <summary>
        /// Receipt and return confirmation each carry a date, an id and a full-name string side by
        /// side, so a name can be shown without loading the person; the example fills the receipt
        /// trio and leaves all three return fields null.
        /// </summary>
        public DateTime? ReceiptConfirmationDate { get; set; }
        public Guid? ReceiptConfirmationById { get; set; }
        public string? ReceiptConfirmationByFullName { get; set; }
        public DateTime? ReturnConfirmationDate { get; set; }
        public Guid? ReturnConfirmationById { get; set; }
        public string? ReturnConfirmationByFullName { get; set; }

        /// <summary>
        /// Nested person objects for the current, previous and managing person; each may be null
        /// regardless of its matching id field above.
        /// </summary>
        public PersonProtocolDto? UsedBy { get; set; }
        public PersonProtocolDto? OldUsedBy { get; set; }
        public PersonProtocolDto? ManagedBy { get; set; }
        /// <summary>
        /// The example sets UpdateDate from DateTime.UtcNow while other dates are local or
        /// unspecified, so DateTime values of mixed Kind can meet in one instance and should not be
        /// compared without normalising.
        /// </summary>
        public DateTime? UpdateDate { get; set; }
        public DateTime? LoanEndDate { get; set; }

        /// <summary>
        /// Name, label and value triples for the asset itself; every value is a string, so numbers
        /// and units arrive as text, as in the example RAM entry of 32 GB.
        /// </summary>
        public List<AttributeProtocolDto>? AttributeValues { set; get; }

        /// <summary>
        /// Same triple shape as AttributeValues but kept in a separate list; the example puts a
        /// person-related entry here, so a reader needs both lists to see every attribute.
        /// </summary>
        public List<AttributeProtocolDto>? RelationAttributes { set; get; }
        
        /// <summary>
        /// An asset carries one location and one organization object, next to a list of
        /// organizational structures, so it can sit under several structures but only one location
        /// and one organization.
        /// </summary>
        public LocationStructureProtocolDto? LocationStructure { get; set; }
        public OrganizationProtocolDto? Organization { get; set; }

        public List<OrganizationalStructureProtocolDto>? OrganizationalStructures { get; set; }

        /// <summary>
        /// Optional Guid with no behaviour attached in this class; it stays null unless set, and
        /// the example leaves it null.
        /// </summary>
        public Guid? AgentId { set; get; }

        /// <summary>
        /// Children are full AssetProtocolDto instances, so the structure is recursive; code
        /// walking ChildAssets must handle a null list and stop at children whose own ChildAssets
        /// is null, as the example child does. No cycle check exists, so an asset placed among its
        /// own descendants would send a naive recursive walk round forever.
        /// </summary>
        public List<AssetProtocolDto>? ChildAssets { set; get; }

        /// <summary>
        /// Hardware scan data as one nested object holding lists; it is null when no scan is
        /// attached, and the example fills processors, memory modules, disks and video controllers.
        /// </summary>
        public ScanWindowsHardwareProtocolDto? ScanWindowsHardware { set; get; }

        /// <summary>
        /// Each call builds a new graph with fresh NewGuid ids for the asset and every nested
        /// object, so ids differ between calls and samples cannot be matched by Id. UpdateDate and
        /// UsedByAssignmentDate also depend on the clock at call time.
        /// </summary>
        public static AssetProtocolDto GetExample()
        {
            // The object initializer assigns properties after the empty constructor runs;
            // properties it leaves out, such as OldUsedById and AgentId, stay null in the sample.
            return new AssetProtocolDto
            {
                Id = Guid.NewGuid(),

                // === Typ i klasyfikacja ===
                AssetTypeName = "Laptop",
                AssetTypeDescription = "Komputer przenośny używany przez pracownika biurowego",

                // === Identyfikacja ===
                Name = "Dell Latitude 5540",
                DNSName = "LAPTOP-JNOWAK",
                Description = "Służbowy laptop dla Jana Nowaka",
                InventoryNo = "INV-2025-00123",
                FinancialInventoryNo = "FIN-2025-00987",

                // === Producent, dostawca i daty zakupu ===
                Vendor = "Dell Inc.",
                Distributor = "Tech Distribution Sp. z o.o.",
                SerialNo = "SN123456789",
                PartNo = "P5540X",
                PurchaseInvoiceNo = "FV/2025/03/014",
                PurchaseDate = new DateTime(2025, 3, 15),
                PurchaseNetValue = 4200.00F,
                PurchaseVAT = 23F,
                PurchaseGrossValue = 5166.00F,
                IMEINo = null,

                // === Dane sieciowe i techniczne ===
                IPv4Address = "192.168.10.45",
                MacAddress = "00-1A-92-3B-4C-5D",
                Model = "Latitude 5540",
                ManufactureDate = new DateTime(2024, 11, 10),
                WarrantyExpired = new DateTime(2027, 11, 10),
                ExpiryDate = null,
                OperatingSystem = "Windows 11 Pro",
                OperatingSystemVersion = "23H2",
                TeamViewerId = "112233445",
                PhoneNumber = null,

                // === Przeglądy i daty servisowe ===
                LastReviewDate = new DateTime(2025, 5, 1),
                NextReviewDate = new DateTime(2026, 5, 1),

                // === Stan i przypisania ===
                AssetStateName = "W użyciu",
                AssetStateColor = "#4CAF50",
                UsedById = Guid.NewGuid(),
                ManagedById = Guid.NewGuid(),
                ReceiptConfirmationDate = new DateTime(2025, 3, 16),
                ReceiptConfirmationById = Guid.NewGuid(),
                ReceiptConfirmationByFullName = "Anna Kowalska",
                ReturnConfirmationDate = null,
                ReturnConfirmationById = null,
                ReturnConfirmationByFullName = null,
                LoanEndDate = null,
                UpdateDate = DateTime.UtcNow,
                UsedByAssignmentDate = DateTime.Now.AddDays(-1),

                // === Szczegóły użytkownika ===
                UsedBy = new PersonProtocolDto
                {
                    Id = Guid.NewGuid(),
                    FirstName = "Jan",
                    LastName = "Nowak",
                    FullName = "Jan Nowak",
                    UserLogins = "jnowak@techcorp.example",
                    EmailAddress = "jan.nowak@techcorp.example",
                    OrganizationalStructureName = "Dział IT",
                    OrganizationalStructureFullPathName = "Dział IT",
                    LocationStructureName = "Biuro Główne / 2 piętro / Pokój 2.14",
                    LocationStructureFullPathName = "Biuro Główne / 2 piętro / Pokój 2.14",
                    Department = "Infrastruktura IT",
                    JobTitle = "Administrator Systemów",
                    IdentificationNumber = "EMP-2025-0145",
                    NationalIdNumber = "90010112345",
                    EmploymentEnd = null,
                    AttributeValues = new List<AttributeProtocolDto>
                    {
                        new AttributeProtocolDto { Name = "PersonWorkPhone", Label = "Telefon służbowy", Value = "+48 600 123 456" },
                        new AttributeProtocolDto { Name = "PersonInternalNumber", Label = "Numer wewnętrzny", Value = "214" }
                    },
                    Contacts = new List<ContactProtocolDto>
                    {
                        new ContactProtocolDto
                        {
                            // Each nested contact carries its own attribute list of the same
                            // triple type, so attributes appear at asset, person and contact
                            // level.
                            Id = Guid.NewGuid(),
                            Name = "Piotr Wiśniewski",
                            EmailAddress = "piotr.wisniewski@partnercorp.example",
                            MobilePhone = "+48 501 234 567",
                            StationaryPhone = "+48 22 123 45 67",
                            AddressCity = "Kraków",
                            AddressStreet = "ul. Lipowa 7",
                            AddressZipCode = "30-702",
                            AddressProvince = "Małopolskie",
                            AddressCountry = "Polska",
                            Description = "Kontakt do opiekuna handlowego.",
                            AttributeValues = new List<AttributeProtocolDto>
                            {
                                new AttributeProtocolDto { Name = "ContactRole", Label = "Rola", Value = "Opiekun handlowy" }
                            }
                        }
                    },
                    OrganizationsPerson = new List<OrganizationPersonProtocolDto>
                    {
                        new OrganizationPersonProtocolDto
                        {
                            // Links the person to an organization, an organizational structure and
                            // a location, each built here as its own object. The same organization
                            // therefore appears as distinct instances with different ids across
                            // the three persons and again in the asset's Organization property.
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
                                AddressStreet = "ul. Prosta 12",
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
                                Description = "Stanowisko pracy Jana Nowaka",
                                TerritorialCode = "WAW-002-214"
                            },
                            CostCenter = "CC-IT-2025",
                            Company = "TechCorp"
                        }
                    }
                },

                // === Poprzedni użytkownik ===
                OldUsedBy = new PersonProtocolDto
                {
                    Id = Guid.NewGuid(),
                    FirstName = "Michał",
                    LastName = "Krawczyk",
                    FullName = "Michał Krawczyk",
                    UserLogins = "mkrawczyk@techcorp.example",
                    EmailAddress = "michal.krawczyk@techcorp.example",
                    OrganizationalStructureName = "Dział Rozwoju Oprogramowania",
                    OrganizationalStructureFullPathName = "Dział Rozwoju Oprogramowania",
                    LocationStructureName = "Biuro Główne / 4 piętro / Pokój 4.12",
                    LocationStructureFullPathName = "Biuro Główne / 4 piętro / Pokój 4.12",
                    Department = "Software Development",
                    JobTitle = "Kierownik Projektu",
                    IdentificationNumber = "EMP-2025-0420",
                    NationalIdNumber = "85021504567",
                    EmploymentEnd = null,
                    AttributeValues = new List<AttributeProtocolDto>
                    {
                        new AttributeProtocolDto { Name = "PersonWorkPhone", Label = "Telefon służbowy", Value = "+48 609 555 888" },
                        new AttributeProtocolDto { Name = "PersonInternalNumber", Label = "Numer wewnętrzny", Value = "412" },
                        new AttributeProtocolDto { Name = "PreferredLanguage", Label = "Preferowany język", Value = "Angielski" }
                    },
                    Contacts = new List<ContactProtocolDto>
                    {
                        new ContactProtocolDto
                        {
                            // This contact repeats the person's own name and email address and
                            // leaves StationaryPhone unset, so that property stays null.
                            Id = Guid.NewGuid(),
                            Name = "Michał Krawczyk",
                            EmailAddress = "mkrawczyk@techcorp.example",
                            MobilePhone = "+48 501 876 234",
                            AddressCity = "Poznań",
                            AddressStreet = "ul. Ratajczaka 15",
                            AddressZipCode = "61-814",
                            AddressProvince = "Wielkopolskie",
                            AddressCountry = "Polska",
                            Description = "Główny kontakt po stronie klienta projektu CRM 2.0.",
                            AttributeValues = new List<AttributeProtocolDto>
                            {
                                new AttributeProtocolDto { Name = "ContactRole", Label = "Rola", Value = "Kierownik projektu klienta" }
                            }
                        }
                    },
                    OrganizationsPerson = new List<OrganizationPersonProtocolDto>
                    {
                        new OrganizationPersonProtocolDto
                        {
                            // Same shape as the first person's link; the Organization is again a
                            // fresh object whose Code matches the others while its Description
                            // text differs.
                            Id = Guid.NewGuid(),
                            JobTitle = "Kierownik Projektu",
                            Department = "Software Development",
                            Location = "Warszawa",
                            Organization = new OrganizationProtocolDto
                            {
                                Id = Guid.NewGuid(),
                                Name = "TechCorp Sp. z o.o.",
                                Description = "Firma specjalizująca się w tworzeniu oprogramowania i wdrożeniach IT.",
                                Code = "TC2025",
                                NIP = "525-111-22-33",
                                AddressCity = "Warszawa",
                                AddressStreet = "ul. Prosta 12",
                                AddressZipCode = "00-123"
                            },
                            OrganizationalStructure = new OrganizationalStructureProtocolDto
                            {
                                Id = Guid.NewGuid(),
                                Name = "Dział Rozwoju Oprogramowania",
                                FullPathName = "Dział Rozwoju Oprogramowania",
                                Description = "Zespół odpowiedzialny za rozwój aplikacji i systemów biznesowych."
                            },
                            LocationStructure = new LocationStructureProtocolDto
                            {
                                Id = Guid.NewGuid(),
                                Name = "Biuro Główne / 4 piętro / Pokój 4.12",
                                Description = "Stanowisko pracy kierownika projektu",
                                TerritorialCode = "WAW-004-412"
                            },
                            CostCenter = "CC-SWD-2025",
                            Company = "TechCorp"
                        }
                    }
                },

                // === Zarządca ===
                ManagedBy = new PersonProtocolDto
                {
                    Id = Guid.NewGuid(),
                    FirstName = "Katarzyna",
                    LastName = "Zielińska",
                    FullName = "Katarzyna Zielińska",
                    UserLogins = "kzielinska@techcorp.example",
                    EmailAddress = "katarzyna.zielinska@techcorp.example",
                    OrganizationalStructureName = "Dział Finansowy",
                    OrganizationalStructureFullPathName = "Dział Finansowy",
                    LocationStructureName = "Biuro Główne / 3 piętro / Pokój 3.07",
                    LocationStructureFullPathName = "Biuro Główne / 3 piętro / Pokój 3.07",
                    Department = "Finanse i Księgowość",
                    JobTitle = "Specjalista ds. Finansów",
                    IdentificationNumber = "EMP-2025-0321",
                    NationalIdNumber = "89041209876",
                    EmploymentEnd = null,
                    AttributeValues = new List<AttributeProtocolDto>
                    {
                        new AttributeProtocolDto { Name = "PersonWorkPhone", Label = "Telefon służbowy", Value = "+48 601 765 432" },
                        new AttributeProtocolDto { Name = "PersonInternalNumber", Label = "Numer wewnętrzny", Value = "307" },
                        new AttributeProtocolDto { Name = "PreferredLanguage", Label = "Preferowany język", Value = "Polski" }
                    },
                    Contacts = new List<ContactProtocolDto>
                    {
                        new ContactProtocolDto
                        {
                            // Unlike the previous user's contact, this one sets both phone fields.
                            Id = Guid.NewGuid(),
                            Name = "Katarzyna Zielińska",
                            EmailAddress = "katarzyna.zielinska@techcorp.example",
                            MobilePhone = "+48 509 111 222",
                            StationaryPhone = "+48 22 765 43 21",
                            AddressCity = "Gdańsk",
                            AddressStreet = "ul. Spacerowa 21",
                            AddressZipCode = "80-330",
                            AddressProvince = "Pomorskie",
                            AddressCountry = "Polska",
                            Description = "Kontakt do przedstawiciela z firmy audytorskiej.",
                            AttributeValues = new List<AttributeProtocolDto>
                            {
                                new AttributeProtocolDto { Name = "ContactRole", Label = "Rola", Value = "Audytor zewnętrzny" }
                            }
                        }
                    },
                    OrganizationsPerson = new List<OrganizationPersonProtocolDto>
                    {
                        new OrganizationPersonProtocolDto
                        {
                            // Cost centre and company are plain strings on the link, separate from
                            // the nested Organization object, and nothing keeps them consistent
                            // with it.
                            Id = Guid.NewGuid(),
                            JobTitle = "Specjalista ds. Finansów",
                            Department = "Finanse i Księgowość",
                            Location = "Warszawa",
                            Organization = new OrganizationProtocolDto
                            {
                                Id = Guid.NewGuid(),
                                Name = "TechCorp Sp. z o.o.",
                                Description = "Firma technologiczna świadcząca usługi IT i doradztwo finansowe.",
                                Code = "TC2025",
                                NIP = "525-111-22-33",
                                AddressCity = "Warszawa",
                                AddressStreet = "ul. Prosta 12",
                                AddressZipCode = "00-123"
                            },
                            OrganizationalStructure = new OrganizationalStructureProtocolDto
                            {
                                Id = Guid.NewGuid(),
                                Name = "Dział Finansowy",
                                FullPathName = "Dział Finansowy",
                                Description = "Odpowiada za budżetowanie, księgowość i rozliczenia."
                            },
                            LocationStructure = new LocationStructureProtocolDto
                            {
                                Id = Guid.NewGuid(),
                                Name = "Biuro Główne / 3 piętro / Pokój 3.07",
                                Description = "Stanowisko pracy Katarzyny Zielińskiej",
                                TerritorialCode = "WAW-003-307"
                            },
                            CostCenter = "CC-FIN-2025",
                            Company = "TechCorp"
                        }
                    }
                },

                // === Organizacja i struktura lokalizacyjna ===
                Organization = new OrganizationProtocolDto
                {
                    Id = Guid.NewGuid(),
                    Name = "TechCorp Sp. z o.o.",
                    Description = "Firma technologiczna świadcząca usługi IT, wdrożeniowe i doradcze.",
                    Code = "TC2025",
                    NIP = "525-111-22-33",
                    AddressCity = "Warszawa",
                    AddressStreet = "ul. Prosta 12",
                    AddressZipCode = "00-123"
                },
                LocationStructure = new LocationStructureProtocolDto
                {
                    Id = Guid.NewGuid(),
                    Name = "Biuro Główne / 2 piętro / Pokój 2.14",
                    Description = "Lokalizacja sprzętu użytkownika",
                    TerritorialCode = "WAW-002-214"
                },

                // === Atrybuty techniczne i relacyjne ===
                AttributeValues = new List<AttributeProtocolDto>
                {
                    new AttributeProtocolDto { Name = "CPU", Label = "Procesor", Value = "Intel Core i7-1355U" },
                    new AttributeProtocolDto { Name = "RAM", Label = "Pamięć RAM", Value = "32 GB" },
                    new AttributeProtocolDto { Name = "Disk", Label = "Dysk", Value = "1 TB SSD NVMe" }
                },
                RelationAttributes = new List<AttributeProtocolDto>
                {
                    new AttributeProtocolDto { Name = "RelatedPerson", Label = "Powiązana osoba", Value = "Jan Nowak" }
                },

                OrganizationalStructures = new List<OrganizationalStructureProtocolDto>
                {
                    new OrganizationalStructureProtocolDto
                    {
                        // The asset's own structure list holds one entry, built separately from
                        // the structure inside the current user's organization link even though
                        // the names match, so the two have different ids.
                        Id = Guid.NewGuid(),
                        Name = "Dział IT",
                        FullPathName = "Dział IT",
                        Description = "Odpowiedzialny za utrzymanie infrastruktury"
                    }
                },

                ChildAssets = new List<AssetProtocolDto>
                {
                    new AssetProtocolDto
                    {
                        // The child sets only a few fields; its other strings, lists and nested
                        // objects are null, and its own ChildAssets is null, which ends the
                        // recursion in the sample.
                        Id = Guid.NewGuid(),
                        Name = "Stacja dokująca Dell WD19",
                        AssetTypeName = "Akcesorium",
                        SerialNo = "DOC-987654",
                        PurchaseDate = new DateTime(2025, 3, 15),
                        PurchaseGrossValue = 890.00F,
                        AssetStateName = "W użyciu"
                    }
                },

                ScanWindowsHardware = new ScanWindowsHardwareProtocolDto
                {
                    Processors = new List<ScanWindowsProcessorProtocolDto>
                        {
                            new ScanWindowsProcessorProtocolDto
                            {
                                // Each scan list holds typed entries, and the processors list gets
                                // a single entry here.
                                Name = "Intel(R) Core(TM) i7-1355U",
                                Description = "12th Gen Intel Core i7 Processor",
                                Caption = "Intel64 Family 6 Model 154 Stepping 3",
                                Status = "OK",
                                AssetTag = "CPU-SLOT-1",
                                Manufacturer = "GenuineIntel",
                                SerialNumber = "INTC123456789"
                            }
                        },
                    PhysicalMemories = new List<ScanWindowsPhysicalMemoryProtocolDto>
                        {
                            new ScanWindowsPhysicalMemoryProtocolDto
                            {
                                // The two memory entries share vendor, part number, speed and
                                // Capacity and differ only in bank label and serial number.
                                // Capacity here and Size below are integer literals beyond the int
                                // range, so those properties must be of a type wide enough to take
                                // such values.
                                BankLabel = "BANK 0",
                                Manufacturer = "Kingston",
                                Capacity = 17179869184,
                                Speed = 3200,
                                PartNumber = "KCP432SS8/16",
                                SerialNumber = "SN1234A5678"
                            },
                            new ScanWindowsPhysicalMemoryProtocolDto
                            {
                                BankLabel = "BANK 1",
                                Manufacturer = "Kingston",
                                Capacity = 17179869184,
                                Speed = 3200,
                                PartNumber = "KCP432SS8/16",
                                SerialNumber = "SN9876Z5432"
                            }
                        },
                    DiskDrives = new List<ScanWindowsDiskDriveProtocolDto>
                        {
                            new ScanWindowsDiskDriveProtocolDto
                            {
                                // Name and DeviceID hold the same verbatim string, so the
                                // backslashes are kept exactly as written rather than read as
                                // escapes.
                                Name = @"\\.\PHYSICALDRIVE0",
                                Description = "Samsung SSD 980 PRO 1TB NVMe Drive",
                                Caption = "Disk drive",
                                Status = "OK",
                                DeviceID = @"\\.\PHYSICALDRIVE0",
                                FirmwareRevision = "5B2QGXA7",
                                InterfaceType = "NVMe",
                                Manufacturer = "Samsung",
                                Model = "Samsung SSD 980 PRO 1TB",
                                Partitions = 3,
                                SerialNumber = "S5GXNX0R123456X",
                                Size = 1000204886016
                            }
                        },
                    VideoControllers = new List<ScanWindowsVideoControllerProtocolDto>
                        {
                            new ScanWindowsVideoControllerProtocolDto
                            {
                                // Resolution is held as two separate numbers, horizontal and
                                // vertical, here 1920 by 1080.
                                Name = "Intel(R) Iris(R) Xe Graphics",
                                AdapterRAM = 1073741824,
                                DriverVersion = "31.0.101.5333",
                                VideoProcessor = "Intel Graphics",
                                CurrentHorizontalResolution = 1920,
                                CurrentVerticalResolution = 1080
                            }
                        }
                }
            };
        }
    }

}
