/*
 * Common paged envelope in which Result holds one page of TDto items, with count, status and error
 * fields alongside.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaBaseResponse<TDto> where TDto : class
    {
        public int TotalRecords { get; set; }
        public List<TDto> Result { get; set; }
        public int ResponseCode { get; set; }
        public string Status { get; set; }
        public string Error { get; set; }
    }
}
