namespace Pelbefen.Shared.Common;

/// <summary>
/// Module of the suite an object, attribute, rule, event or report belongs to; stored as an
/// integer (Module columns). Numbers 0-3, 5 and 6 are the values seeders and clients store.
/// </summary>
public enum MHModule
{
    HelpDesk = 0,
    CMDB = 1,
    Structures = 2,
    AssetManagement = 3,
    DocumentManagement = 5,
    DTM = 6,
    System = 7,
    None = 8,
    MobileDeviceManagement = 9,
    UserManagement = 10,
    KnowledgeBase = 11,
    WorkflowStages = 12,
    patchAndReleaseManagement = 13,
    financeAndBudgetManagement = 14,
    contractManagement = 15,

    // Caller names whose module could not be matched to one above.
    User = 16,
    TelcoCMDB = 17,
    Infrastructure = 18,
    CM = 19,
    AgentInventory = 20,
    CoreModule = 21,
    Inventory = 22,
    Service = 23,
    Pelbefen = 24,
    Admin = 25,
    Workflows = 26,
    WebPortal = 27,
    TelecomManagement = 28,
    ScheduledTasks = 29,
    SM_Config = 30,
    Module2 = 31,
    MedicalHall = 32,
    Jobplanner = 33,
    CostControl = 34,
    CMDB_HelpDesk = 35,
    UserWorkPosition = 36
}
