/*
 * Query for one queued HTTP request that adds no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Diagnostics.Queries;

public class GetHttpRequestActionQueueQuery : BaseQuery
{

}
