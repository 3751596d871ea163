/*
 * Request and response shapes for a login action: the request carries an identifier, username and
 * password, while the response reports success, the token and login identifiers, flags for a
 * needed 2FA code or too many attempts, and the preferred language.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.Dtos;

public record PelbefenLoginActionRequestDto(Guid DralaDexId, string Username, string Password);

public class PelbefenLoginActionResponseDto
{
    public bool IsSuccess { get; set; }
    public string AuthenticationToken { get; set; }
    public string LoginId { get; set; }
    public string DralaDexId { get; set; }
    public bool Need2FACode { get; set; }
    public bool TooManyAttempts { get; set; }
    
    public PelbefenLoginPersonalPreferences PersonalPreferences { get; set; }
}

public class PelbefenLoginPersonalPreferences
{
    public int PreferedLanguage { get; set; }
}
