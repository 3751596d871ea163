/*
 * Adds no members to BaseQuery; it only gives the single work log type request its own type.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;
public class GetWorkLogTypeQuery : BaseQuery
{
}
