/*
 * Query input for logins that adds an optional person filter to the base query fields.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.UserLogin;

public class UserLoginQueryDto : BaseQueryDto
{
    public Guid? PersonId { get; set; }
}
