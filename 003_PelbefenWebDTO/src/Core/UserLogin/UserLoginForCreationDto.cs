/*
 * Login creation input that adds a default identity to be created inline with the login.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.UserIdentity;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserLogin;


public class UserLoginForCreationDto : UserLoginForManipulationDto
{
    public UserIdentityForCreationDto DefaultUserIdentity { get; set; }
}
