using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Common.Queries
{
	/// <summary>
	/// Base class for queries that are used by MediatR to retrieve single object.
	/// </summary>
	public class BaseQuery : DataQuery, IRequest<ICommandResult>
	{
		public BaseQuery()
		{
		}

		public BaseQuery(Guid id)
		{
			Id = id;
		}

		/// <summary>
		/// Identifier of the business object.
		/// </summary>
		public Guid Id { get; set; }
	}
}
