/*
 * MediatR query built on DataQuery that takes Vatin, Regon and a CountryCode, which holds "PL"
 * unless a caller overwrites it.
 */
using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationInformationQuery : DataQuery, IRequest<ICommandResult>
  {
    public string Vatin { get; set; }
    public string Regon { get; set; }
    public string CountryCode { get; set; } = "PL";
  }
}
