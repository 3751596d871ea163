/*
 * Empty DTO that only inherits whatever BaseDto declares.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.SecurityToken;

public class SecurityTokenDto : BaseDto
{
}
