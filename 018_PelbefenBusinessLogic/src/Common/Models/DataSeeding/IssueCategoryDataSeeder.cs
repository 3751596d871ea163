/*
 * Seeds the help desk's built-in issue category tree for the Incident, Request and Task issue
 * types. Every category is built in memory first by CreateCategory, which gives it a fresh Guid at
 * once. That lets child categories point at their parent's Id before anything is saved. All
 * categories are then queued with AddAsync, parents ahead of their children, and saved together by
 * a single CommitAsync at the end. Names and descriptions are stored as system translations in
 * seven languages.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueCategoryDataSeeder : IDataSeeder
{
    /// <summary>
    /// Builds three separate trees, one per issue type, and links them only through ParentId;
    /// within each sibling group, OrderIndex counts up from 1 (for example Printer failure 1 and
    /// Monitor failure 2 under Hardware failure).
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The Incident, Request and Task issue types must already exist, because each looked-up id
        // is unwrapped with .Value when the categories are created.
        var incidentTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Incident);
        var requestTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Request);
        var taskTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Task);

        // A root incident category: it has no parentId, gets orderIndex 1 by position and has a
        // description. Translation texts are listed Polish first, then English, German, Spanish,
        // French, Vietnamese and Dutch.
        var hardwareFailure = CreateCategory(context, "fad fa-laptop", incidentTypeId!.Value, new GeneralTraslationEntry("Awaria sprzętu", "Hardware failure", "Hardwarefehler", "Fallo de hardware", "Panne matérielle", "Lỗi phần cứng", "Hardwarestoring"), new GeneralTraslationEntry("np. awaria komputera, drukarki, monitora, telefonu", "e.g.computer, printer, monitor, telephone failure", "z.B. Computer, Drucker, Monitor, Telefonausfall", "p.\u202Fej., fallo de ordenador, impresora, monitor o teléfono", " p. ex., panne d’ordinateur, d’imprimante, de moniteur ou de téléphone", "ví dụ: lỗi máy tính, máy in, màn hình hoặc điện thoại", "bijv. storing van computer, printer, monitor of telefoon"), 1, code: SystemCategoryCode.HardwareFailure);

        // Named arguments skip the description, so this child gets only a name, and its ParentId
        // is the in-memory Id generated for hardwareFailure.
        var printerFailure = CreateCategory(context, "fad fa-print", incidentTypeId!.Value, new GeneralTraslationEntry("Awaria drukarki", "Printer failure", "Druckerfehler", "Fallo de la impresora", "Panne d’imprimante", "Lỗi máy in", "Printerstoring"), orderIndex: 1, parentId: hardwareFailure.Id, code: SystemCategoryCode.PrinterFailure);
        var monitorFailure = CreateCategory(context, "fad fa-tv", incidentTypeId!.Value, new GeneralTraslationEntry("Awaria monitora", "Monitor failure", "Monitorfehler", "Fallo del monitor", "Panne de moniteur", "Lỗi màn hình", "Monitorstoring"), orderIndex: 2, parentId: hardwareFailure.Id, code: SystemCategoryCode.MonitorFailure);

        var softwareFailure = CreateCategory(context, "fad fa-compact-disc", incidentTypeId!.Value, new GeneralTraslationEntry("Awaria oprogramowania", "Software failure", "Softwarefehler", "Fallo de software", "Panne logicielle", "Lỗi phần mềm", "Softwarestoring"), new GeneralTraslationEntry("np. awaria poczty, arkusza kalkulacyjnego", "e.g. mail failure, spreadsheet", "z.B. Mailfehler, Tabellenkalkulation", "p.\u202Fej., fallo del correo electrónico o de la hoja de cálculo", "p. ex., panne de messagerie ou de tableur", "ví dụ: lỗi email hoặc bảng tính", "bijv. storing van e-mail of spreadsheet"), 2, code: SystemCategoryCode.SoftwareFailure);

        var emailFailure = CreateCategory(context, "fad fa-envelope-square", incidentTypeId!.Value, new GeneralTraslationEntry("Awaria poczty elektronicznej", "Email failure", "E-Mail-Fehler", "Fallo del correo electrónico", "Panne de messagerie électronique", "Lỗi email", "E-mailstoring"), orderIndex: 1, parentId: softwareFailure.Id, code: SystemCategoryCode.EmailFailure);
        // Goes one level deeper: Outlook and The Bat! are children of Email failure, which is
        // itself under Software failure, giving a three-level path.
        var outlook = CreateCategory(context, "fab fa-microsoft", incidentTypeId!.Value, new GeneralTraslationEntry("Outlook", "Outlook", "Outlook", "Outlook", "Outlook", "Outlook", "Outlook"), orderIndex: 1, parentId: emailFailure.Id, code: SystemCategoryCode.Outlook);
        var bat = CreateCategory(context, "fad fa-bat", incidentTypeId!.Value, new GeneralTraslationEntry("The Bat!", "The Bat!", "The Bat!", "The Bat!", "The Bat!", "The Bat!", "The Bat!"), orderIndex: 2, parentId: emailFailure.Id, code: SystemCategoryCode.TheBat);

        // The Request tree's roots are Requests (1), Installing software (2), Material requirement
        // (3) and Technical training (4); this root carries no SystemCategoryCode.
        var requests = CreateCategory(context, "fas fa-file-word", requestTypeId!.Value, new GeneralTraslationEntry("Wnioski", "Requests", "Anfragen", "Solicitudes", "Demandes", "Yêu cầu", "Verzoeken"), orderIndex: 1);

        var grantingAccessPermissions = CreateCategory(context, "fad fa-thumbs-up", requestTypeId!.Value, new GeneralTraslationEntry("Nadanie uprawnień/dostępu", "Granting permissions/access", "Berechtigungen/Zugriff gewähren", "Otorgamiento de permisos / accesos", "Accorder l’accès / les autorisations", "Cấp quyền truy cập / quyền", "Toekennen van rechten/toegang"), orderIndex: 1, parentId: requests.Id, code: SystemCategoryCode.GrantingAccessPermissions);
        var updatingAccessPermissions = CreateCategory(context, "fa-duotone fa-money-check-pen", requestTypeId!.Value, new GeneralTraslationEntry("Aktualizacja uprawnień/dostępu", "Updating permissions/access", "Berechtigungen/Zugriff aktualisieren", "Actualización de permisos / accesos", "Mettre à jour l’accès / les autorisations", "Cập nhật quyền truy cập / quyền", "Rechten/toegang bijwerken"), orderIndex: 2, parentId: requests.Id, code: SystemCategoryCode.UpdatingAccessPermissions);
        var revokingAccessPermissions = CreateCategory(context, "fad fa-thumbs-down", requestTypeId!.Value, new GeneralTraslationEntry("Odebranie uprawnień/dostępu", "Revoking permissions/access", "Berechtigungen/Zugriff widerrufen", "Revocación de permisos / accesos", "Révoquer l’accès / les autorisations", "Thu hồi quyền truy cập / quyền", "Intrekken van rechten/toegang"), orderIndex: 3, parentId: requests.Id, code: SystemCategoryCode.RevokingAccessPermissions);

        // Like the other Request roots after the first, and all of their children, this category
        // gets no SystemCategoryCode, so its SystemCategoryCode stays null.
        var installSoftware = CreateCategory(context, "fab fa-instalod", requestTypeId!.Value, new GeneralTraslationEntry("Instalacja oprogramowania", "Installing software", "Software installieren", "Instalación de software", "Installation de logiciel", "Cài đặt phần mềm", "Software installeren"), new GeneralTraslationEntry("np. system operacyjny, pakiet MS OFFICE", "e.g. operating system, MS OFFICE package", "z.B. Betriebssystem, MS OFFICE-Paket", "p.\u202Fej., sistema operativo, paquete MS Office", "p. ex., système d’exploitation, suite MS Office", "ví dụ: hệ điều hành, bộ MS Office", "bijv. besturingssysteem, MS Office-pakket"), 2);
        var installOffice = CreateCategory(context, "far fa-file-word", requestTypeId!.Value, new GeneralTraslationEntry("Pakiet MS Office", "MS Office", "MS Office", "MS Office", "suite MS Office", "bộ MS Office", "MS Office-pakket"), orderIndex: 1, parentId: installSoftware.Id);
        var installSoftwareOS = CreateCategory(context, "fab fa-apple", requestTypeId!.Value, new GeneralTraslationEntry("System Operacyjny", "Operating system", "Betriebssystem", "Sistema operativo", "Système d’exploitation", "Hệ điều hành", "Besturingssysteem"), orderIndex: 2, parentId: installSoftware.Id);

        var materialRequirement = CreateCategory(context, "fad fa-shopping-cart", requestTypeId!.Value, new GeneralTraslationEntry("Zapotrzebowanie materiałowe", "Material requirement", "Materialbedarf", "Solicitud de materiales", "Demande de matériel", "Yêu cầu vật tư", "Materiaalaanvraag"), new GeneralTraslationEntry("np. toner do drukarki, płyty CD/DVD, materiały biurowe", "e.g.printer toner, CD / DVD, office supplies", "z.B. Druckertoner, CD/DVD, Büromaterial", "p.\u202Fej., tóner para impresora, discos CD/DVD, material de oficina", "p. ex., toner d’imprimante, disques CD/DVD, fournitures de bureau", "ví dụ: mực in, đĩa CD/DVD, văn phòng phẩm", "bijv. printertoner, cd/dvd's, kantoorbenodigdheden"), 3);
        var replacingToner = CreateCategory(context, "fad fa-shopping-cart", requestTypeId!.Value, new GeneralTraslationEntry("Wymiana tonera drukarki", "Replacing printer toner", "Druckertoner ersetzen", "Sustitución del tóner de la impresora", "Remplacement du toner de l’imprimante", "Thay mực in (toner) cho máy in", "Printertoner vervangen"), orderIndex: 1, parentId: materialRequirement.Id);

        var technicalTraining = CreateCategory(context, "fad fa-users", requestTypeId!.Value, new GeneralTraslationEntry("Szkolenie techniczne", " Technical training", "Technisches Training", "Formación técnica", "Formation technique", "Đào tạo kỹ thuật", "Technische training"), new GeneralTraslationEntry("np. obsługa arkusza kalkulacyjnego, skanera", "e.g. spreadsheet, scanner support", "z.B. Tabellenkalkulation, Scannerunterstützung", "p.\u202Fej., manejo de una hoja de cálculo o de un escáner", "p. ex., utilisation d’un tableur ou d’un scanner", "ví dụ: sử dụng bảng tính hoặc máy quét", "bijv. gebruik van een spreadsheet of scanner"), 4);
        var trainingEmailSoftware = CreateCategory(context, "fad fa-mail-bulk", requestTypeId!.Value, new GeneralTraslationEntry("Program pocztowy", "Email Software", "E-Mail-Software", "Programa de correo electrónico", "Client de messagerie", "Ứng dụng email", "E-mailsoftware"), orderIndex: 1, parentId: technicalTraining.Id);

        // The lone Task-type category: description is passed as null explicitly, so the positional
        // 1 lands on orderIndex.
        var task = CreateCategory(context, "fad fa-tasks", taskTypeId!.Value, new GeneralTraslationEntry("Zadanie", "Task", "Aufgabe", "Tarea", "Tâche", "Nhiệm vụ", "Taak"), null, 1);

        // Additions follow tree order, so each parent is queued before any category that
        // references its Id.
        await context.IssueCategoryRepository.AddAsync(hardwareFailure);
        await context.IssueCategoryRepository.AddAsync(printerFailure);
        await context.IssueCategoryRepository.AddAsync(monitorFailure);

        await context.IssueCategoryRepository.AddAsync(softwareFailure);
        await context.IssueCategoryRepository.AddAsync(emailFailure);
        await context.IssueCategoryRepository.AddAsync(outlook);
        await context.IssueCategoryRepository.AddAsync(bat);

        await context.IssueCategoryRepository.AddAsync(requests);
        await context.IssueCategoryRepository.AddAsync(grantingAccessPermissions);
        await context.IssueCategoryRepository.AddAsync(updatingAccessPermissions);
        await context.IssueCategoryRepository.AddAsync(revokingAccessPermissions);

        await context.IssueCategoryRepository.AddAsync(installSoftware);
        await context.IssueCategoryRepository.AddAsync(installOffice);
        await context.IssueCategoryRepository.AddAsync(installSoftwareOS);

        await context.IssueCategoryRepository.AddAsync(materialRequirement);
        await context.IssueCategoryRepository.AddAsync(replacingToner);

        await context.IssueCategoryRepository.AddAsync(technicalTraining);
        await context.IssueCategoryRepository.AddAsync(trainingEmailSoftware);

        await context.IssueCategoryRepository.AddAsync(task);

        // One commit saves all nineteen categories and their translations together.
        await context.CommitAsync();
    }

    /// <summary>
    /// Creates an unsaved IssueCategory; name, description, order, parent and code are all optional
    /// and stay null when omitted.
    /// </summary>
    private IssueCategory CreateCategory(
        DAOContext context,
        string icon,
        Guid issueTypeId,
        GeneralTraslationEntry? name = null,
        GeneralTraslationEntry? description = null,
        int? orderIndex = null,
        Guid? parentId = null,
        Guid? code = null)
    {
        // A new Guid is assigned here rather than on save, so callers can use category.Id right
        // away as a ParentId and it can go into the translation keys below. The context's
        // DralaDexId is stamped on every category.
        IssueCategory category = new IssueCategory
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Icon = icon,
            IssueTypeId = issueTypeId,

        };

        if (name is not null)
        {
            // The key embeds the category's own Id, for example IssueCategory_<id>_Name, so each
            // category gets its own translation. CreateSystem receives the English text first,
            // then Polish and the rest, which differs from the order in which the entry was built.
            category.Name = Translation.CreateSystem($"IssueCategory_{category.Id}_Name", name.EN, name.PL, name.DE, name.ES, name.FR, name.VI, name.NL);
        }

        if (description is not null)
        {
            // Only five roots (Hardware failure, Software failure, Installing software, Material
            // requirement and Technical training) pass a description; every other category keeps
            // Description unset.
            category.Description = Translation.CreateSystem($"IssueCategory_{category.Id}_Description", description.EN, description.PL, description.DE, description.ES, description.FR, description.VI, description.NL);
        }

        // These are assigned even when null, so a root category ends up with a null ParentId and
        // the uncoded categories end up with a null SystemCategoryCode.
        category.ParentId = parentId;
        category.OrderIndex = orderIndex;
        category.SystemCategoryCode = code;

        return category;
    }
}
