/*
 * MediatR query taking a PersonId; its handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonLocationStructureIdQuery : IRequest<ICommandResult>
  {
    public Guid PersonId { get; set; }
  }
}
