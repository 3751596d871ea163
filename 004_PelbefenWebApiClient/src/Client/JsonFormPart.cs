/*
 * Serializes an object with Newtonsoft into a UTF-8 application/json part, so a multipart request
 * can carry structured data beside files.
 */
using Newtonsoft.Json;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Pelbefen.Web.ApiClient.Client
{
    public class JsonFormPart : FormPart
    {
        public JsonFormPart(string formPartName, object formObject)
        {
            var payload = JsonConvert.SerializeObject(formObject);
            HttpContent = new StringContent(payload, Encoding.UTF8, "application/json");
            FormPartName = formPartName;
        }
    }
}
