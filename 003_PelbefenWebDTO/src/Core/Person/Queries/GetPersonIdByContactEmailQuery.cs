/*
 * MediatR query keyed by the email string; returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Person.Queries
{
  public class GetPersonIdByContactEmailQuery : IRequest<ICommandResult>
  {
    public string email { get; set; }
  }
}
