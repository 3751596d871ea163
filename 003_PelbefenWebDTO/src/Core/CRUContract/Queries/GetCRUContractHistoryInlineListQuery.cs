/*
 * Paged list query for one contract's history, with an optional view definition id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Queries;

public class GetCRUContractHistoryInlineListQuery : BaseListQuery
{
    public Guid ContractId { get; set; }
    public Guid? ViewDefinitionId { get; set; }
}
