/*
 * Update input for one attribute value that repeats the create command's members: the item and
 * attribute Guids, the int DataType, and nullable bit, date-time, float, string and dictionary-id
 * slots for the value. Which slot holds the value is left to the values the caller sends.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetAttributeValue.Commands
{
    public class UpdateAssetAttributeValueCommand: UpdateCommand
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
