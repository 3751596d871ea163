namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Settings of the Eden users synchronization: the Eden API address and sign-in (the password
    /// is stored encrypted) and the domain controller, Windows credential and UPN suffix used for the domain.
    /// </summary>
    public class EdenUsersSynchronizationActionParams
    {
        public string BaseUrl { get; set; }
        public string APILogin { get; set; }
        public string APIPassword { get; set; }
        public Guid? DomainControllerId { get; set; }
        public Guid? CredentialWindowsId { get; set; }
        public string? UserPrincipalNameSuffix { get; set; }
    }
}
