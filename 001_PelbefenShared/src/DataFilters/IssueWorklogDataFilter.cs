/*
 * Worklog filter whose only own property is the Filters string; FromFilter rebuilds an instance
 * from JSON with Json.NET.
 */
using Newtonsoft.Json;
namespace Pelbefen.Shared.DataFilters
{
    public class IssueWorklogDataFilter : DataFilter
    {
        public IssueWorklogDataFilter() : base(nameof(IssueWorklogDataFilter))
        {

        }
        public string Filters { get; set; }
        public static IssueWorklogDataFilter FromFilter(string value)
        {
            return JsonConvert.DeserializeObject<IssueWorklogDataFilter>(value);
        }
    }
}
