/*
 * Slim row for channel lists that carries only the Guid and a single name string.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel
{
    public class CommunicationChannelListDto: BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
