namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Resource type code sent to ITM in ResourceAddOrUpdateParams.Type (1 a person, 2 a workstation,
/// as the ITM person and workstation actions send them).
/// </summary>
public enum ITMResourceType
{
    Person = 1,
    Workstation = 2,
}
