/*
 * Holds four optional string settings: service id, user login, password and certificate name.
 */
namespace Pelbefen.BusinessLogic.Core.Services;

public class SMSPlusGateConfiguration
{
    public string? ServiceId { get; set; }
    public string? UserLogin { get; set; }
    public string? Password { get; set; }
    public string? CertificateName { get; set; }
}
