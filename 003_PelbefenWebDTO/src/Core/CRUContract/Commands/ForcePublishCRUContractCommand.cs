/*
 * Request that adds only a system contract number to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

public class ForcePublishCRUContractCommand : BaseQuery
{
    public string CRUSystemNumber { get; set; }
}
