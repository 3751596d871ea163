/*
 * Turns a help-desk issue into a flatter record, mostly of strings, with nested protocol objects
 * for configuration items and attributes. The mapping constructor copies scalar fields and reads
 * lookup objects as their translated names, leaving them null when missing. It joins person,
 * document, cost-center, organization and service-company collections into comma-separated
 * strings. It converts each configuration item and then attaches that item's relation attributes
 * from the issue's relation records. GetExample builds a fully populated sample by object
 * initializer instead. The constructor does not set history, comments, approvals, work logs,
 * attachments, to-do tasks, assets, access permissions or the last comment, so they stay null
 * unless a caller assigns them.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;

using System.Text.RegularExpressions;

public class IssueProtocolDto : BaseProtocolObjectDto
{

    /// <summary>
    /// Leaves every property at its default, with all lists null; GetExample relies on it together
    /// with an object initializer.
    /// </summary>
    public IssueProtocolDto()
    {

    }

    /// <summary>
    /// Requires a non-null dto whose AttributeValues list is non-null, and IssueRelationIssue must
    /// be non-null whenever any configuration item is present. languageCode is used only for the
    /// configuration item conversion; the other names are read from NameTranslated values that the
    /// dto already carries.
    /// </summary>
    public IssueProtocolDto(Pelbefen.Web.DTO.HelpDesk.Issue.IssueDto dto, LanguageCode languageCode)
    {
        Id = dto.Id;
        Number = dto.Number;
        Subject = dto.Subject;
        // Tags are removed with a non-greedy match, so "<b>x</b>" becomes "x"; entities such as
        // "&amp;" stay encoded. A null description stays null rather than becoming empty.
        Description = dto.Description is not null ? Regex.Replace(dto.Description, "<.*?>", string.Empty) : null;
        CreatedDate = dto.CreatedDate;
        DueDate = dto.DueDate;
        ClosedDate = dto.ClosedDate;

        // Each missing lookup object leaves its name null, not empty.
        IssueCategoryName = dto.IssueCategory?.NameTranslated;
        IssueImpactName = dto.IssueImpact?.NameTranslated;
        IssueUrgencyName = dto.IssueUrgency?.NameTranslated;
        IssueStatusName = dto.IssueStatus?.NameTranslated;
        IssuePriorityName = dto.IssuePriority?.NameTranslated;

        // Without a reporter, both the full name and the user logins stay null.
        ReporterFullName = dto.Reporter?.FullName;
        ReporterUserLogins = dto.Reporter?.UserLogins;
        AuthorFullName = dto.Author?.FullName;
        ReporterOrganizationName = dto.ReporterOrganization?.Name;
        ReporterOrganizationAddressCity = dto.ReporterOrganization?.AddressCity;
        ReporterOrganizationAddressStreet = dto.ReporterOrganization?.AddressStreet;
        ReporterOrganizationAddressZipCode = dto.ReporterOrganization?.AddressZipCode;
        // The job title comes from the reporter's first OrganizationPerson entry. With no reporter
        // it is an empty string, but a reporter with no entries gives null, because FirstOrDefault
        // over strings returns null. A present reporter must have a non-null OrganizationPerson
        // collection.
        ReporterJobTitle = dto.Reporter is not null
            ? dto.Reporter.OrganizationPerson.Select(x => x.JobTitle).FirstOrDefault()
            : "";

        AssigneeGroupName = dto.AssigneeGroup?.Name;

        CommunicationChannelName = dto.CommunicationChannel?.NameTranslated;
        AutoNumber = dto.AutoNumber;
        ConfirmationDate = dto.ConfirmationDate;
        ReporterDepartment = dto.ReporterDepartment;
        ReporterLocation = dto.ReporterLocation;
        ReporterOrganizationalStructureName = dto.ReporterOrganizationalStructure?.Name;
        ReporterOrganizationalStructureFullPathName = dto.ReporterOrganizationalStructure?.FullPathName;
        ReporterEmail = dto.ReporterEmail;
        ReporterPhoneNumber = dto.ReporterPhoneNumber;
        AuthorEmail = dto.AuthorEmail;
        IssueReservationTo = dto.IssueReservationTo;
        IssueReservationFrom = dto.IssueReservationFrom;
        IssueReservationDate = dto.IssueReservationDate;
        IssueAllDayReservation = dto.IssueAllDayReservation;
        PlannedChangeDate = dto.PlannedChangeDate;
        ArchivedDate = dto.ArchivedDate;
        // Names are joined with a bare comma and no space, so two assignees "A" and "B" give
        // "A,B". A null collection and an empty one both produce an empty string.
        AssigneePersonNames = dto.AssigneePersons is not null
            ? String.Join(",", dto.AssigneePersons.Select(x => x.FullName).ToList())
            : "";
        // A document with an empty name shows only its number. For example, name "Guide" with
        // number "D-1" gives "Guide [D-1]", and an empty name with number "D-1" gives "D-1".
        Documents = dto.Documents is not null
            ? String.Join(",", dto.Documents.Select(x => string.IsNullOrEmpty(x.Name) ? x.Number : $"{x.Name} [{x.Number}]").ToList())
            : "";
        // Unlike documents, cost centers always use the "Name [Number]" form, so an empty name
        // gives " [N]".
        CostCenters = dto.CostCenters is not null
            ? String.Join(",", dto.CostCenters.Select(x => $"{x.Name} [{x.Number}]").ToList())
            : "";
        Organizations = dto.Organizations is not null
            ? String.Join(",", dto.Organizations.Select(x => x.Name).ToList())
            : "";
        ServiceCompanies = dto.ServiceCompanies is not null
            ? String.Join(",", dto.ServiceCompanies.Select(x => x.Name).ToList())
            : "";
        Persons = dto.Persons is not null
            ? String.Join(",", dto.Persons.Select(x => x.FullName).ToList())
            : "";

        // A null source list becomes an empty list, so the loop below always has a list to walk.
        ConfigurationItems = dto.ConfigurationItems?.Select(x => new ConfigurationItemProtocolDto(x, languageCode)).ToList() ?? [];
        foreach (ConfigurationItemProtocolDto ci in ConfigurationItems)
        {
            // Only the first relation whose ConfigurationItemId equals the item's Id is used; any
            // later relation for the same item is ignored.
            var relation = dto.IssueRelationIssue.
                FirstOrDefault(x => ci.Id == x.ConfigurationItemId);
            // The `?.Any() == true` test treats a null attribute list the same as an empty one and
            // skips the item.
            if (relation is not null && relation.AttributeValues?.Any() == true)
            {
                relation.AttributeValues.ForEach(x =>
                {
                    // Each relation attribute value is appended with its attribute name,
                    // translated label and string value, in source order.
                    ci.RelationAttributes.Add(new()
                    {
                        Name = x.Attribute.Name,
                        Label = x.Attribute.LabelTranslated,
                        Value = x.StringValue
                    });
                });
            }
        }
        // Only attributes with no SystemAttributeCode are kept, and their source order is
        // preserved.
        AttributeValues = new();
        dto.AttributeValues.ForEach(x =>
        {
            if (!x.Attribute.SystemAttributeCode.HasValue)
            {
                // Conversion goes through the AttributeProtocolDto constructor, whereas
                // OrganizationProtocolDto builds the same three fields inline.
                AttributeValues.Add(new(x));
            }
        });

    }

    public Guid Id { get; set; }
    public string Number { get; set; }
    public string Subject { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Neither constructor sets this; only the example or a caller fills it. The HTML-stripped text
    /// goes into Description instead.
    /// </summary>
    public string DescriptionPlainText { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? DueDate { get; set; }
    public DateTime? ClosedDate { get; set; }
    public string IssueCategoryName { get; set; }
    /// <summary>
    /// Not set by the mapping constructor, which fills only IssueCategoryName.
    /// </summary>
    public string IssueCategoryFullPathName { get; set; }
    public string IssueImpactName { get; set; }
    public string IssueUrgencyName { get; set; }
    public string IssueStatusName { get; set; }
    public string IssuePriorityName { get; set; }
    public string ReporterFullName { get; set; }
    public string AuthorFullName { get; set; }
    public string ReporterOrganizationName { get; set; }
    public string ReporterOrganizationAddressCity { get; set; }
    public string ReporterOrganizationAddressStreet { get; set; }
    public string ReporterOrganizationAddressZipCode { get; set; }
    public string ReporterJobTitle { get; set; }
    public string AssigneeGroupName { get; set; }

    public string CommunicationChannelName { get; set; }

    public int AutoNumber { get; set; }
    public DateTime? ConfirmationDate { get; set; }
    public string ReporterDepartment { get; set; }
    public DateTime? IssueReservationTo { get; set; }
    public DateTime? IssueReservationFrom { get; set; }
    public DateTime? IssueReservationDate { get; set; }
    public bool IssueAllDayReservation { get; set; }
    public string ReporterLocation { get; set; }
    public string ReporterOrganizationalStructureName { get; set; }
    public string ReporterOrganizationalStructureFullPathName { get; set; }
    /// <summary>
    /// This and the four location-structure properties below are not set by the mapping
    /// constructor.
    /// </summary>
    public string ReporterLocationStructureName { get; set; }
    public string ReporterLocationStructureFullPathName { get; set; }
    public string ReporterLocationStructureAddressCity { get; set; }
    public string ReporterLocationStructureAddressStreet { get; set; }
    public string ReporterLocationStructureAddressZipCode { get; set; }
    public string AuthorEmail { get; set; }
    public string ReporterUserLogins { get; set; }
    public string ReporterEmail { get; set; }
    public string ReporterPhoneNumber { get; set; }
    /// <summary>
    /// Not set by the mapping constructor.
    /// </summary>
    public string ReporterMobilePhone { get; set; }
    /// <summary>
    /// Comma-joined full names, or an empty string when there are none.
    /// </summary>
    public string AssigneePersonNames { get; set; }
    public string Documents { get; set; }
    public string CostCenters { get; set; }
    public string Organizations { get; set; }
    public string ServiceCompanies { get; set; }
    public string Persons { get; set; }
    public DateTime? PlannedChangeDate { get; set; }
    public DateTime? ArchivedDate { get; set; }

    /// <summary>
    /// This and the lists below, apart from ConfigurationItems and AttributeValues, are left null
    /// by the mapping constructor.
    /// </summary>
    public IssueCommentProtocolDto LastComment { get; set; }
    public List<AssetProtocolDto> Assets { get; set; }
    /// <summary>
    /// Never null after the mapping constructor runs, but null after the parameterless one unless
    /// assigned.
    /// </summary>
    public List<ConfigurationItemProtocolDto> ConfigurationItems { get; set; }
    public List<AccessPermissionProtocolDto> AccessPermissions { get; set; }
    public List<AttributeProtocolDto> AttributeValues { get; set; }
    public List<IssueHistoryProtocolDto> History { get; set; }
    public List<IssueApprovalProtocolDto> Approvals { get; set; }
    public List<IssueCommentProtocolDto> Comments { get; set; }
    public List<IssueWorkLogProtocolDto> WorkLogs { get; set; }
    public List<IssueAttachmentProtocolDto> Attachments { get; set; }
    public List<ToDoTaskProtocolDto> ToDoTasks { get; set; }

    /// <summary>
    /// Each call returns a new instance with fresh random GUIDs. Nested IssueId values are
    /// independent GUIDs and do not match the issue's own Id. Assets and AccessPermissions stay
    /// null. The sample Persons value uses ", " as its separator, while the mapping constructor
    /// uses ",".
    /// </summary>
    public static IssueProtocolDto GetExample()
    {
        return new IssueProtocolDto
        {
            Id = Guid.NewGuid(),
            Number = "INC-2025-00421",
            Subject = "Błąd logowania do systemu ERP",
            Description = "Użytkownicy nie mogą zalogować się do modułu finansowego systemu ERP. Pojawia się komunikat o błędzie autoryzacji.",
            DescriptionPlainText = "Błąd logowania do systemu ERP — brak autoryzacji użytkowników.",
            CreatedDate = new DateTime(2025, 11, 6, 8, 30, 0, DateTimeKind.Utc),
            DueDate = new DateTime(2025, 11, 8, 16, 0, 0, DateTimeKind.Utc),
            ClosedDate = null,
            IssueCategoryName = "Logowanie",
            IssueCategoryFullPathName = "System ERP / Logowanie",
            IssueImpactName = "Krytyczny",
            IssueUrgencyName = "Wysoka",
            IssueStatusName = "W toku",
            IssuePriorityName = "P1 - Krytyczne",
            ReporterFullName = "Ewa Maj",
            ReporterEmail = "ewa.maj@techcorp.example",
            ReporterPhoneNumber = "+48 600 000 000",
            ReporterDepartment = "Finanse i Księgowość",
            ReporterLocation = "Biuro Główne - 3 piętro",
            ReporterOrganizationalStructureName = "Dział Finansowy",
            ReporterOrganizationalStructureFullPathName = "Dział Finansowy",
            ReporterLocationStructureName = "Biuro Główne / 3 piętro / Pokój 3.07",
            ReporterLocationStructureFullPathName = "Biuro Główne / 3 piętro / Pokój 3.07",
            ReporterOrganizationName = "TechCorp Sp. z o.o.",
            ReporterJobTitle = "Specjalista ds. Finansów",
            AuthorFullName = "Jan Lis",
            AuthorEmail = "jan.lis@techcorp.example",
            AssigneeGroupName = "Zespół ERP Support",
            CommunicationChannelName = "E-mail",
            AutoNumber = 421,
            ConfirmationDate = new DateTime(2025, 11, 6, 9, 0, 0, DateTimeKind.Utc),
            Persons = "Ewa Maj, Jan Lis",
            Organizations = "TechCorp Sp. z o.o.",
            ServiceCompanies = "ERP Solutions Polska",
            Documents = "Instrukcja bezpieczeństwa ERP [DOC-2025-02]",
            CostCenters = "CC-FIN-2025",

            ConfigurationItems = new List<ConfigurationItemProtocolDto>
            {
                new()
                {
                    // A fresh GUID, so the item's Id never matches any relation record.
                    Id = Guid.NewGuid(),
                    CITypeId = "ERP-SYSTEM",
                    CITypeName = "System ERP",
                    Name = "SAP ERP Production",
                    Description = "Środowisko produkcyjne systemu ERP SAP.",
                    AssetName = "SAP-PRD-SRV01",
                    AttributeValues = new()
                    {
                        new() { Name = "ServerIP", Label = "Adres IP serwera", Value = "10.0.0.15" },
                        new() { Name = "OS", Label = "System operacyjny", Value = "Windows Server 2022" }
                    },
                    RelationAttributes = new()
                    {
                        new() { Name = "RelationType", Label = "Powiązanie", Value = "Zgłoszenie dotyczy środowiska produkcyjnego" }
                    }
                }
            },

            AttributeValues = new()
            {
                new() { Name = "IssueImpactScope", Label = "Zakres wpływu", Value = "Cała organizacja" },
                new() { Name = "IssueReportedSystem", Label = "System zgłoszony", Value = "SAP ERP" }
            },

            History = new()
            {
                new()
                {
                    // The first history entry fills the Created fields and the second fills the
                    // Modified fields, showing both shapes.
                    Id = Guid.NewGuid(),
                    IssueId = Guid.NewGuid(),
                    Title = "Zgłoszenie utworzone",
                    Subtitle = "Nowe zgłoszenie utworzone przez Ewę Maj",
                    CreatedDate = new DateTime(2025, 11, 6, 8, 30, 0, DateTimeKind.Utc),
                    CreatedById = Guid.NewGuid(),
                    CreatedByFullName = "Ewa Maj",
                    OldValueText = null,
                    NewValueText = "Zgłoszenie zostało utworzone w systemie."
                },
                new()
                {
                    Id = Guid.NewGuid(),
                    IssueId = Guid.NewGuid(),
                    Title = "Przypisano do zespołu",
                    Subtitle = "Zgłoszenie przekazane do Zespołu ERP Support",
                    ModifiedAt = new DateTime(2025, 11, 6, 9, 15, 0, DateTimeKind.Utc),
                    ModifiedById = Guid.NewGuid(),
                    ModifiedByFullName = "Jan Lis",
                    OldValueText = "Brak przypisania",
                    NewValueText = "Zespół ERP Support"
                }
            },

            Comments = new()
            {
                new()
                {
                    // The last comment below repeats the content of the second comment here as a
                    // separate object.
                    IssueId = Guid.NewGuid(),
                    Content = "Zgłoszenie zostało przekazane do zespołu ERP Support. Analizujemy problem.",
                    ContentPlainText = "Zgłoszenie przekazane do ERP Support. Analiza w toku.",
                    AuthorName = "Jan Lis",
                    CreatedDate = new DateTime(2025, 11, 6, 9, 20, 0, DateTimeKind.Utc)
                },
                new()
                {
                    IssueId = Guid.NewGuid(),
                    Content = "Przyczyną problemu jest błąd autoryzacji w module logowania. Trwają prace nad poprawką.",
                    ContentPlainText = "Błąd autoryzacji — poprawka w toku.",
                    AuthorName = "Adam Bąk",
                    CreatedDate = new DateTime(2025, 11, 6, 10, 15, 0, DateTimeKind.Utc)
                }
            },

            LastComment = new IssueCommentProtocolDto()
            {
                IssueId = Guid.NewGuid(),
                Content = "Przyczyną problemu jest błąd autoryzacji w module logowania. Trwają prace nad poprawką.",
                ContentPlainText = "Błąd autoryzacji — poprawka w toku.",
                AuthorName = "Adam Bąk",
                CreatedDate = new DateTime(2025, 11, 6, 10, 15, 0, DateTimeKind.Utc)
            },

            Approvals = new()
            {
                new()
                {
                    // ApprovalResult true is paired with a decision date that falls after the
                    // creation date.
                    IssueId = Guid.NewGuid(),
                    ApprovalResult = true,
                    ApprovedOrRejectedDate = new DateTime(2025, 11, 7, 9, 30, 0, DateTimeKind.Utc),
                    CreatedDate = new DateTime(2025, 11, 6, 8, 45, 0, DateTimeKind.Utc),
                    ApprovalByFullName = "Maria Wrona"
                }
            },

            WorkLogs = new()
            {
                new()
                {
                    // These two dates have no DateTimeKind, so they are Unspecified, unlike the
                    // UTC dates elsewhere in the sample.
                    IssueId = Guid.NewGuid(),
                    WorkTime = 120,
                    PersonName = "Adam Bąk",
                    WorkDate = new DateTime(2025, 11, 6),
                    CreatedAt = new DateTime(2025, 11, 6, 12, 0, 0)
                }
            },

            Attachments = new()
            {
                new()
                {
                    // FileId is a fresh GUID that is not tied to any stored file.
                    IssueId = Guid.NewGuid(),
                    Name = "Zrzut_ekranu_błąd_logowania.png",
                    ContentType = "image/png",
                    FileId = Guid.NewGuid(),
                    Content = "<base64...>"
                }
            },

            ToDoTasks = new()
            {
                new()
                {
                    // CompletedDate is left null on the only sample task.
                    Id = Guid.NewGuid(),
                    Title = "Zweryfikować poprawkę w systemie testowym",
                    Description = "Upewnić się, że poprawka logowania działa na środowisku testowym przed wdrożeniem produkcyjnym.",
                    CompletedDate = null
                }
            }
        };
    }
}
