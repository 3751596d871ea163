/*
 * BaseQuery adding a single non-nullable PersonId.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonShortDataQuery : BaseQuery
  {
    public Guid PersonId { get; set; }
  }
}
