/*
 * Classifies an exception as a database timeout: a SqlException numbered -2, an Npgsql exception
 * wrapping a TimeoutException, a plain TimeoutException, or a DbUpdateException whose inner
 * exception qualifies.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

using Npgsql;

namespace Pelbefen.DataAccess.Core.Extensions;

public static class DBExceptionExtensions {

	public static bool IsDbTimeout(this Exception ex) => ex switch {
		SqlException sql => sql.Number == -2,
		NpgsqlException pg => ex is TimeoutException || pg.InnerException is TimeoutException,
		DbUpdateException ue when ue.InnerException is { } inner => inner.IsDbTimeout(),
		TimeoutException => true,
		_ => false,
	};
}
