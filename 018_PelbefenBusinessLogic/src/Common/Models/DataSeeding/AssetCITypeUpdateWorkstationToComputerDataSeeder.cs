/*
 * Implements IDataSeeder with a SeedDataAsync whose body is empty, so running this seeder adds,
 * edits and commits nothing in the DAOContext it is given.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO;
using System.Text.Json;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetCITypeUpdateWorkstationToComputerDataSeeder : IDataSeeder {
	public async Task SeedDataAsync(DAOContext context) {
	}
}
