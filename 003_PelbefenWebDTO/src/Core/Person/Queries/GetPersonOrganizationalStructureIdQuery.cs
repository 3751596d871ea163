/*
 * MediatR query for a person's organizational structure id; returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonOrganizationalStructureIdQuery : IRequest<ICommandResult>
  {
    public Guid PersonId { get; set; }
  }
}
