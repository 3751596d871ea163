/*
 * Reads file details and the body from a response's HttpContent. The name and extension come from
 * Content-Disposition, the type and size from the content headers, and the body is returned as a
 * stream or a string. ApiResponse.GetFile builds it around the response's own content.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient.Client
{
    public class FileResponse
    {
        HttpContent httpContent;
        public FileResponse(HttpContent httpContent)
        {
            this.httpContent = httpContent;
        }

        public string GetFileExtension()
        {
            // Maps by substring to jpeg or png only, so image/jpeg gives "jpg" and any other type
            // gives no extension. A missing Content-Type header throws here.
            var type = httpContent.Headers.ContentType.MediaType;

            if (type.Contains("jpeg", System.StringComparison.InvariantCultureIgnoreCase)) return "jpg";
            else if (type.Contains("png", System.StringComparison.InvariantCultureIgnoreCase)) return "png";
            else return "";
        }

        public string _GetFileExtension()
        {
            // Path.GetExtension keeps the dot, so "report.pdf" gives ".pdf", which
            // _GetFileExtensionName strips. A missing Content-Disposition throws here, unlike
            // GetFileName.
            return Path.GetExtension(httpContent.Headers.ContentDisposition.FileName);
        }

        public string _GetFileExtensionName()
        {
            return _GetFileExtension().Replace(".", "");
        }

        public string GetFileName()
        {
            return httpContent.Headers.ContentDisposition?.FileName;
        }

        public long? GetFileSize()
        {
            return httpContent.Headers.ContentLength;
        }

        public string GetContentType()
        {
            // Falls back to application/octet-stream when no Content-Type is sent.
            return httpContent.Headers?.ContentType?.MediaType ?? "application/octet-stream";
        }

        public bool HasSafeContentType()
        {
            var type = this.GetContentType();

            // These prefix tests are case-sensitive, so "IMAGE/PNG" returns false, unlike IsImage,
            // which lowercases first.
            if (type.StartsWith("image") || type.StartsWith("video") || type.StartsWith("audio") || type.StartsWith("application/pdf"))
            {
                return true;
            }
            return false;
        }

        public Task<Stream> GetContentStream()
        {
            return httpContent.ReadAsStreamAsync();
        }

        public Task<string> GetStringContentAsync()
        {
            return httpContent.ReadAsStringAsync();
        }

        public bool IsImage()
        {
            return httpContent.Headers.ContentType?.MediaType?.ToLower()?.StartsWith("image") ?? false;
        }
    }
}
