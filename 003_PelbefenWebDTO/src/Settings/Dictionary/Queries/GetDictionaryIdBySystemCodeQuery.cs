/*
 * MediatR request keyed by a Guid system code. It is not derived from BaseQuery, and its handler
 * returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Settings.Dictionary.Queries;

public class GetDictionaryIdBySystemCodeQuery : IRequest<ICommandResult>
{
    public Guid SystemCode { get; set; }
}
