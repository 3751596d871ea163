/*
 * Single channel query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries
{
    public class GetCommunicationChannelQuery : BaseQuery
    {
    }
}
