/*
 * Minimal login item for inline lists: a nullable id and a username.
 */
using Newtonsoft.Json;
using System;

namespace Pelbefen.Web.DTO.Core.UserLogin;

public class UserLoginListInlineDto
{
    public Guid? Id { get; set; }
    public string Username { get; set; }
}
