/*
 * Binds the processing-activities record DTO, its commands and its list query to
 * api/settings/ProcessingActivitiesRecords. Everything beyond the route comes from the generic
 * base client.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class ProcessingActivitiesRecordClient : NewBaseClient<ProcessingActivitiesRecordDto, CreateProcessingActivitiesRecordCommand, UpdateProcessingActivitiesRecordCommand, GetProcessingActivitiesRecordListQuery>
    {
        public ProcessingActivitiesRecordClient(WebApiClient client) : base(client, "api/settings/ProcessingActivitiesRecords")
        {
        }
    }
}
