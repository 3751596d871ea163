/*
 * Creation input that reuses every field and validation rule of the manipulation base unchanged.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserIdentity;

public class UserIdentityForCreationDto : UserIdentityForManipulationDto
{
}
