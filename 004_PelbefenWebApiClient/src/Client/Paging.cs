/*
 * The envelope's paging block; Total sets the row count of grid results.
 */
namespace Pelbefen.Web.ApiClient.Client
{
    public class Paging
    {
        public int Total { get; set; }

        public int Page { get; set; }

        public int PageSize { get; set; }
    }
}
