/*
 * Result of an authentication attempt: a success flag, follow-up flags for a password change, a
 * 2FA code and too many attempts, a token, ids, and the person's preferences.
 */
using Pelbefen.Web.DTO.Core.Person;
using System;

namespace Pelbefen.Web.DTO.Core.Session;

public class AuthenticationResultDto
{
    public bool IsSuccess { get; set; }
    public bool RequirePasswordChange { get; set; }
    public string AuthenticationToken { get; set; }
    public Guid LoginId { get; set; }
    public Guid DralaDexId { get; set; }
    public bool Need2FACode { get; set; }
    public bool TooManyAttempts { get; set; }
    public PersonalPreferencesDto PersonalPreferences { get; set; }
}
