/*
 * Envelope for paged Jira responses, used by GetPaginatedData. It holds the paging counts and
 * whichever list the endpoint returns.
 */
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.Jira.Models
{
    public class JiraResponse<T>
    {
        public int StartAt { get; set; }
        public int MaxResults { get; set; }
        public int Total { get; set; }

        // Jira APIs return data in different properties
        [JsonProperty("fields")]
        public List<T> Fields { get; set; }

        [JsonProperty("values")]
        public List<T> Values { get; set; }

        [JsonIgnore]
        public List<T> Items => Fields ?? Values ?? new List<T>();
    }
}
