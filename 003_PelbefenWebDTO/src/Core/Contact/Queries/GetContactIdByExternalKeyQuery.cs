/*
 * MediatR request that takes an external key and returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Contact.Queries;

public class GetContactIdByExternalKeyQuery : IRequest<ICommandResult>
{
    public string ExternalKey { get; set; }
}
