/*
 * List query over issue types that adds an Id filter to the shared BaseListQuery parameters.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Queries
{
    using System;

    using Pelbefen.Web.DTO.Common.Queries;

    public class GetIssueTypeListQuery : BaseListQuery
    {
        /// <summary>
        /// Non-nullable, so an omitted Id arrives as Guid.Empty rather than null.
        /// </summary>
        public Guid Id { get; set; }
    }
}
