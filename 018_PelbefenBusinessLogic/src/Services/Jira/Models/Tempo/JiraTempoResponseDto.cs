/*
 * Wraps a result list together with its paging metadata.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Tempo
{
    public class JiraTempoResponseDto<T> where T : class
    {
        public List<T> Results { get; set; }
        public JiraTempoMetadata Metadata { get; set; }
        public string Self { get; set; }

        /// <summary>
        /// Returns Results, or a new empty list when the response or Results is null.
        /// </summary>
        public static implicit operator List<T>(JiraTempoResponseDto<T> response)
        {
            return response?.Results ?? new List<T>();
        }
    }
}
