/*
 * MediatR request answered with a nullable Guid, so a handler can answer with null.
 */
using MediatR;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetFirstPersonIdByContactIdQuery : IRequest<Guid?>
{
    public Guid ContactId { get; set; }
}
