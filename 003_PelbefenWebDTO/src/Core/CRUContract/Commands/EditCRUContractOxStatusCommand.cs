/*
 * Requests a change to a contract's internal status, given as an action value instead of a target
 * status.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

public class EditCRUContractOxStatusCommand : BaseQuery
{
    /// <summary>
    /// Changes Contract Status
    /// </summary>
    public CRUContractAction Action { get; set; }
}
