/*
 * Holds text hints in a list that starts empty rather than null.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.AttributeValues
{
	public class AttributeValueHintsDto : BaseDto
	{
		public List<string> TextHints { get; set; } = new List<string>();
	}
}
