/*
 * Pairs a code with data serialized to a JSON string at construction, so Data travels as text
 * rather than as an object.
 */
using Newtonsoft.Json;

namespace Pelbefen.Web.ApiClient.Client
{
    public class DataMessage
    {
        public DataMessage(object data, DataMessageCode code)
        {
            Data = JsonConvert.SerializeObject(data);
            Code = code;
        }

        public string Data { get; set; }
        public DataMessageCode Code { get; set; }
    }
}
