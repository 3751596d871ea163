namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Body of the Eden API sign-in request.
    /// </summary>
    public class EdenLoginRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
