/*
 * Query for one mail filter; the constructor passes default(Guid) to BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.MailFilter.Queries
{
    public class GetMailFilterQuery : BaseQuery
    {
        public GetMailFilterQuery() : base(default(Guid))
        {
        }
    }
}
