/*
 * Mobile issue list query with an optional id and view definition and its own page number and
 * size; both ints are 0 when not sent.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries
{
    public class GetIssueMobileListQuery : BaseListQuery
    {
        #region Properties

        public Guid? Id { get; set; }
        public Guid? ViewDefinitionId { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
        #endregion
    }
}
