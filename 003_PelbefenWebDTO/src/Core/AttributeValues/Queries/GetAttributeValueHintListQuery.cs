/*
 * Hint lookup that implements IRequest directly rather than through BaseQuery, so it has no
 * DataQuery members. It names the object type, data type, attribute and string value.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.AttributeValues.Queries
{
	public class GetAttributeValueHintListQuery : IRequest<ICommandResult>
	{
		public BusinessObjectType BusinessObjectType { get; set; }
		public AttributeDataType DataType { get; set; }
		public Guid AttributeId { get; set; }
		public string StringValue { get; set; }
	}
}
