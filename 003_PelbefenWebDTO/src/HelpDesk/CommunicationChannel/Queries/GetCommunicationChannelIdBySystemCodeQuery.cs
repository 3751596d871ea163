/*
 * MediatR request typed to return an ICommandResult and keyed by a non-nullable SystemCode Guid.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries
{
    public class GetCommunicationChannelIdBySystemCodeQuery : IRequest<ICommandResult>
    {
        public Guid SystemCode { get; set; }
    }
}
