/*
 * Computes a CRU contract's next status from its current status and a requested action, as a pure
 * lookup that changes nothing itself. Six status/action pairs are allowed, and any other pair
 * throws InvalidOperationException.
 */
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

public static class CRUContractWorkflow
{
    public static CRUContractPelbefenStatus Apply(
        CRUContractAction action,
        CRUContractPelbefenStatus current)
    {
        // Every arm is a guard on the pair, and the pairs are disjoint, so arm order does not
        // change the result. For example, Draft with Publish gives Published, while Published with
        // Reopen reaches the discard and throws.
        return (current, action) switch
        {
            _ when current == CRUContractPelbefenStatus.Draft && action == CRUContractAction.Publish => CRUContractPelbefenStatus.Published,
            _ when current == CRUContractPelbefenStatus.Draft && action == CRUContractAction.Withdraw => CRUContractPelbefenStatus.Cancelled,
            _ when current == CRUContractPelbefenStatus.Cancelled && action == CRUContractAction.Reopen => CRUContractPelbefenStatus.Draft,
            _ when current == CRUContractPelbefenStatus.Published && action == CRUContractAction.Terminate => CRUContractPelbefenStatus.Terminating,
            _ when current == CRUContractPelbefenStatus.WithdrawnFromPublication && action == CRUContractAction.Reopen => CRUContractPelbefenStatus.SubmittedForPublication,
            _ when current == CRUContractPelbefenStatus.SubmittedForPublication && action == CRUContractAction.Withdraw => CRUContractPelbefenStatus.WithdrawnFromPublication,
            _ => throw new InvalidOperationException("Invalid transition")
        };
    }
}
