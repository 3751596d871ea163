namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Relation type code sent to ITM in ResourceRelationAddOrUpdateParams.Type (1 links a workstation
/// to a person, as the ITM assignment actions send it).
/// </summary>
public enum ITMResourceRelationType
{
    WorkstationPerson = 1,
}
