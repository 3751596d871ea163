/*
 * Shape of the authentication reply; TryAuthenticate reads only Result.Token from it.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAuthResponseDto
    {
        public KaseyaAuthResult Result { get; set; }
        public int ResponseCode { get; set; }
        public string Status { get; set; }
        public string Error { get; set; }
    }
}
