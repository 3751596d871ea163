/*
 * Pairs an attribute's name and label with a value already rendered as a string, and keeps no
 * typed value.
 */
using Pelbefen.Web.DTO.Common;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition
{
    public class AttributeDisplayValueDto : BaseDto
    {
        public string Label { get; set; }

        public string Value { get; set; }

        public string AttributeName { get; set; }
    }
}
