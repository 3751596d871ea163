/*
 * Base for list queries: a DataQuery that MediatR handles to produce an ICommandResult, adding no
 * members.
 */
using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Common.Queries
{
	public class BaseListQuery : DataQuery, IRequest<ICommandResult>
	{
	}
}
