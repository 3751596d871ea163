/*
 * List query for work log type nodes under an optional ParentId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;

public class GetWorkLogTypeNodeListQuery : BaseListQuery
{
    public Guid? ParentId { get; set; }
}
