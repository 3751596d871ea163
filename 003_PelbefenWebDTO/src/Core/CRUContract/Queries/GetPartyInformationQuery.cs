/*
 * Party lookup query with optional Vatin, Regon and CountryCode strings.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.CRUContract.Queries;

public class GetPartyInformationQuery : BaseQuery
{
    public string? Vatin { get; set; }
    public string? Regon { get; set; }
    public string? CountryCode { get; set; }
}
