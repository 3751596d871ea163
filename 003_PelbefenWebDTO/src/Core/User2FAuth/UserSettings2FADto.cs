/*
 * Holds an id and whether two-factor authentication is enabled.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.User2FAuth;

public class UserSettings2FADto : BaseDto
{
    public Guid Id { get; set; }

    public bool Enable2FA { get; set; }
}
