/*
 * MediatR request for one person by id, answered with a plain string.
 */
using MediatR;
using System;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetPersonCostCenterQuery : IRequest<string>
{
    public Guid PersonId { get; set; }
}
