/*
 * Fetches one contact by the inherited Id and adds no fields.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Contact.Queries
{
	public class GetContactQuery : BaseQuery
	{
	}
}
