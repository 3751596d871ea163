/*
 * Child list query keyed by an optional ParentId, with an IncludeDiabled flag that defaults to
 * false.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries
{
    public class GetChildOrganizationalStructureListQuery : BaseListQuery
    {
        public Guid? ParentId { get; set; }
        public bool IncludeDiabled { get; set; }
    }
}
