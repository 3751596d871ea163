/*
 * Id and name pair used when listing communication channels.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.CommunicationChannel
{
    public class CommunicationChannelListVM
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
    }
}
