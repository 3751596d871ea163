/*
 * Single database connection query that adds no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.DatabaseConnection.Queries;
public class GetDatabaseConnectionQuery : BaseQuery
{

}
