/*
 * Builds a multipart part from raw bytes or an uploaded IFormFile for PostMultipartAsync. The
 * default file name makes that method add the part without a file name, and the upload stream
 * opens immediately.
 */
using Microsoft.AspNetCore.Http;

using System.Net.Http;

namespace Pelbefen.Web.ApiClient.Client
{
    public class FileFormPart : FormPart
    {
        public FileFormPart(string formPartName, byte[] data, string fileName = "")
        {
            HttpContent = new ByteArrayContent(data);
            FileName = fileName;
            FormPartName = formPartName;
        }

        public FileFormPart(string formPartName, IFormFile formFile)
        {
            HttpContent = new StreamContent(formFile.OpenReadStream());
            FileName = formFile.FileName;
            FormPartName = formPartName;
        }
    }
}
