/*
 * Loads every DralaDex record, disabled ones included, sets IsEnabled on each and stages an edit,
 * then saves them all with one final commit.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DralaDexIsEnabledDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  var data = await context.DralaDexRepository.GetAllIncludingDisabledAsync();
  var dralaDexItems = data.Data;

  foreach (var dralaDexItem in dralaDexItems)
  {
   dralaDexItem.IsEnabled = true;
   await context.DralaDexRepository.EditAsync(dralaDexItem);
  }

  await context.CommitAsync();
 }
}
