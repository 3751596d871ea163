/*
 * Withdrawal request with an optional free-text reason.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

public class WithdrawCRUContractCommand : BaseQuery
{
    public string? Reason { get; set; }
}
