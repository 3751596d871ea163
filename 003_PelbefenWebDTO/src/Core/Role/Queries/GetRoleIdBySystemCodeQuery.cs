/*
 * Same lookup as the one by name, keyed instead by a Guid system code.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.Role.Queries;

public class GetRoleIdBySystemCodeQuery : IRequest<ICommandResult>
{
    public Guid SystemCode { get; set; }
}
