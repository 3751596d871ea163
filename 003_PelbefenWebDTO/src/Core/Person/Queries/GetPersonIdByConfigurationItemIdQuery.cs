/*
 * MediatR query that takes a ConfigurationItemId and returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonIdByConfigurationItemIdQuery : IRequest<ICommandResult>
  {
    public Guid ConfigurationItemId { get; set; }
  }
}
