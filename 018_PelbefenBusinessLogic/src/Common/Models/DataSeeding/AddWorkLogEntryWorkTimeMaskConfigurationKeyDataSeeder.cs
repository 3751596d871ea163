/*
 * Inserts the WorkLogEntryWorkTimeMask configuration key with a fresh Guid and the value "0"
 * stored as a string, then commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddWorkLogEntryWorkTimeMaskConfigurationKeyDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Nothing checks whether the key already exists before it is added.
		var worklogEntryWorkTimeMask = new Configuration
		{
			Id = Guid.NewGuid(),
			Key = ConfigurationKey.WorkLogEntryWorkTimeMask,
			Value = 0.ToString()
		};

		await context.Configuration.AddAsync(worklogEntryWorkTimeMask);
		await context.CommitAsync();
	}
}
