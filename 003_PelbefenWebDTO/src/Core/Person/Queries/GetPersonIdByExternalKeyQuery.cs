/*
 * MediatR query keyed by an ExternalKey string; returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonIdByExternalKeyQuery : IRequest<ICommandResult>
  {
    public string ExternalKey { get; set; }
  }
}
