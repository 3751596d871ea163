/*
 * List query for contract rows with an optional view definition id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Queries;

public class GetCRUContractInlineListQuery : BaseListQuery
{
    public Guid? ViewDefinitionId { get; set; }
}
