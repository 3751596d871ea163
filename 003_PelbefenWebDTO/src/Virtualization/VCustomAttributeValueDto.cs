/*
 * Name and value pair that holds one custom attribute value as strings.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization
{
    public class VCustomAttributeValueDto : BaseDto
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
