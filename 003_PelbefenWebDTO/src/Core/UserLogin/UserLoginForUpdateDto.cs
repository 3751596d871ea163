/*
 * Update input for a login, reusing every field and rule of the manipulation base.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserLogin;

public class UserLoginForUpdateDto : UserLoginForManipulationDto
{
}
