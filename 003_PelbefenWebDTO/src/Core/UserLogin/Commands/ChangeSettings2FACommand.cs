/*
 * Update request for a login's two-factor settings: an enable flag, a request for a new code, and
 * a key.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserLogin.Commands;

public class ChangeSettings2FACommand : UpdateCommand
{
    public bool Enable2FA { get; set; }
    public bool GenerateNewCode { get; set; }
    public string Key2FA { get; set; }
}
