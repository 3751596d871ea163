/*
 * Reasons a login attempt can fail, including two-factor and attempt-limit cases.
 */
namespace Pelbefen.BusinessLogic.Core.Models
{
    public enum FailedAuthenticationReason
    {
        WrongUsernameOrPassword,
        WrongTwoFactorCode,
        ToManyAttempts,
        InternalServerError,
    }
}
