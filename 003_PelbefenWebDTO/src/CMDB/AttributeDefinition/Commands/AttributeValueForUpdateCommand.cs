using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Shared.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands
{
	/// <summary>
	/// Represents a command for updating an attribute value
	/// </summary>
	public class AttributeValueForUpdateCommand : UpdateCommand
	{
		/// <summary>
		/// The data type
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public int DataType { get; set; }
		/// <summary>
		/// The boolean value of the attribute.
		/// </summary>
		public bool? BitValue { get; set; }
		/// <summary>
		/// The DateTime value of the attribute.
		/// </summary>
		public DateTime? DateTimeValue { get; set; }
		/// <summary>
		/// The float value of the attribute.
		/// </summary>
		public float? NumericValue { get; set; }
		/// <summary>
		/// The string value of the attribute.
		/// </summary>
		public string? StringValue { get; set; }
		/// <summary>
		/// The unique identifier of the dictionary value associated with the attribute.
		/// </summary>
		public Guid? DictionaryValueId { get; set; }
		/// <summary>
		/// The unique identifier of the attribute definition.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid AttributeId { get; set; }
	}
}
