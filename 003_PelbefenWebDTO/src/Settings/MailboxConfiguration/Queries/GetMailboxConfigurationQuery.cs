/*
 * Query for one mailbox configuration; the constructor passes default(Guid) to BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries
{
    public class GetMailboxConfigurationQuery : BaseQuery
    {
        public GetMailboxConfigurationQuery() : base(default(Guid))
        {
        }
    }
}
