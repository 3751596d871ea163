/*
 * MediatR query for a PersonId whose handler returns a plain string.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonLocationQuery : IRequest<String>
  {
    public Guid PersonId { get; set; }
  }
}
