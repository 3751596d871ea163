/*
 * Single-contract query with no members beyond BaseQuery's.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Queries;

public class GetCRUContractQuery : BaseQuery
{
}
