/*
 * Holds one multipart section: its content, its form field name and an optional file name.
 */
using System.Net.Http;

namespace Pelbefen.Web.ApiClient.Client
{
    public class FormPart
    {
        public HttpContent HttpContent { get; set; }

        public string FormPartName { get; set; }

        public string FileName { get; set; }
    }
}
