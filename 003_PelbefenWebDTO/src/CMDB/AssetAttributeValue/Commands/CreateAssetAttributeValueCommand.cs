/*
 * Create input for one attribute value of a configuration item. The value itself sits in one of
 * several nullable typed slots (bit, date-time, float, string or dictionary entry id), and the int
 * DataType travels alongside them. The item and attribute are named by Guid, and each of the two
 * carries a [Required] message that fills in the member name through {0}.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Commands
{
    public class CreateAssetAttributeValueCommand: CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid ConfigurationItemId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public int DataType { get; set; }

        public bool? BitValue { get; set; }

        public DateTime? DateTimeValue { get; set; }

        public float? NumericValue { get; set; }

        public string StringValue { get; set; }

        public Guid? DictionaryValueId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }
    }
}
