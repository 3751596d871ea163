/*
 * Full read model of a login. It holds provider and credential fields, the default identity both
 * by id and as an object, and an optional domain controller. It also carries two-factor state with
 * a QR code URI and key, the last login, disabled and generated-password flags, role ids and every
 * linked identity.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserLogin;

public class UserLoginDto : BaseDto
{
    public Guid Id { get; set; }
    public string ProviderName { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public Guid? DefaultUserIdentityId { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DomainControllerDto DomainController { get; set; }
    public bool Enable2FAuth { get; set; }
    public string QrCode2FAUri { get; set; }
    public string Key2FA { get; set; }
    public DateTime? LastLoginDate { get; set; }
    public bool Disabled { get; set; }
    public bool IsPasswordAutomaticallyGenerated { get; set; }
    public List<Guid> Roles { get; set; }
    public UserIdentityDto DefaultUserIdentity { get; set; }
    public List<UserIdentityDto> UserIdentities { get; set; }
}
