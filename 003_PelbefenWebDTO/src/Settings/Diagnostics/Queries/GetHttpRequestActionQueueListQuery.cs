/*
 * List query over queued HTTP requests that adds no fields to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Diagnostics.Queries;

public class GetHttpRequestActionQueueListQuery : BaseListQuery
{

}
