/*
 * List query keyed by an issue category system code, held as a non-nullable Guid.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetForIssueCategorySystemCodeListQuery : BaseListQuery
    {
        public Guid IssueCategorySystemCode { get; set; }
    }
}
