using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

/// <summary>
/// State machine for a contract's internal status; every legal move is listed in Apply and nothing
/// else is allowed.
/// </summary>
public static class CRUContractWorkflow
{
    public static CRUContractPelbefenStatus Apply(
        CRUContractAction action,
        CRUContractPelbefenStatus current)
    {
        // Guards are checked in order and the first match wins; any pair not listed, including
        // Withdrawn with Cancel, throws InvalidOperationException rather than leaving the status
        // unchanged.
        return (current, action) switch
        {
            _ when current == CRUContractPelbefenStatus.Draft && action == CRUContractAction.Publish => CRUContractPelbefenStatus.Active,
            _ when current == CRUContractPelbefenStatus.Draft && action == CRUContractAction.Cancel => CRUContractPelbefenStatus.Cancelled,
            _ when current == CRUContractPelbefenStatus.Cancelled && action == CRUContractAction.Reopen => CRUContractPelbefenStatus.Draft,
            _ when current == CRUContractPelbefenStatus.Active && action == CRUContractAction.Terminate => CRUContractPelbefenStatus.Terminating,
            _ when current == CRUContractPelbefenStatus.Withdrawn && action == CRUContractAction.Reopen => CRUContractPelbefenStatus.Pending,
            _ when current == CRUContractPelbefenStatus.Pending && action == CRUContractAction.Cancel => CRUContractPelbefenStatus.Withdrawn,
            _ => throw new InvalidOperationException("Invalid transition")
        };
    }
}
