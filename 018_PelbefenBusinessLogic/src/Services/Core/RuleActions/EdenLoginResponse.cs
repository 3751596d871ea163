namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Answer of the Eden API sign-in; the token authorizes the following requests.
    /// </summary>
    public class EdenLoginResponse
    {
        public string Token { get; set; }
    }
}
