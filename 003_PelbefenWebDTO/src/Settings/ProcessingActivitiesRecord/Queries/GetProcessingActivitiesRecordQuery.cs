/*
 * Empty BaseQuery subclass for reading a processing activities record entry.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Queries;

public class GetProcessingActivitiesRecordQuery : BaseQuery
{
}
