/*
 * Probes the database once to tell whether it holds more than one DralaDex row. It uses SQL Server
 * when the provider is MSSQL and PostgreSQL for any other provider value. Any failure, from
 * connecting to running the query, is swallowed and reported as null.
 */
using System.Data.SqlClient;
using System;

namespace Pelbefen.Web.API.Helpers
{
	public class HorizonDbHelper
	{
		/// <summary>
		/// Returns true if database can be connected and has more than 1 dralaDex (multitenant)
		/// Returns false if database can be connected and has 1 dralaDex
		/// Else returns null
		/// </summary>
		public static bool? TryGetIsDatabaseMultitenant(string connectionString, string dbProvider, bool databasePerTenant) {
			try {
				if(dbProvider == "MSSQL") {
					if(databasePerTenant) {
						SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(connectionString);
						// With a database per tenant, the query targets the database named after
						// the configured one plus an underscore and the empty GUID's text.
						csb.InitialCatalog = csb.InitialCatalog + "_" + Guid.Empty.ToString();
						connectionString = csb.ConnectionString;
					}
					using(SqlConnection connection = new SqlConnection(connectionString)) {
						connection.Open();
						SqlCommand command = new SqlCommand("SELECT COUNT(*) FROM DralaDex", connection);
						int result = (int)command.ExecuteScalar();
						command.Dispose();
						connection.Close();
						// Zero or one row both give false; only two or more rows mean the database
						// is multitenant.
						return result > 1;
					}
				}
				else {
					if(databasePerTenant) {
						Npgsql.NpgsqlConnectionStringBuilder csb = new Npgsql.NpgsqlConnectionStringBuilder(connectionString);
						csb.Database = csb.Database + "_" + Guid.Empty.ToString();
						connectionString = csb.ConnectionString;
					}
					using(var connection = new Npgsql.NpgsqlConnection(connectionString)) {
						connection.Open();
						var command = new Npgsql.NpgsqlCommand("SELECT COUNT(*) FROM public.\"DralaDex\"", connection);
						var result = command.ExecuteScalar();
						command.Dispose();
						connection.Close();
						// Npgsql returns COUNT(*) as a 64-bit value, so the result is cast to long
						// rather than int.
						return (long)result > 1;
					}
				}
			}
			catch(Exception) {
			}
			return null;
		}
	}
}
