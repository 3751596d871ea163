/*
 * Seeds the predefined views of the CRU contract grid: one default view with no filter and six
 * views that each have one CRUContractFilter on a single HorizonFilter.OxStatus value. The whole
 * set is skipped once a view with this grid code exists. Each filter points to its view through
 * UIViewDefinitionId, so every view's Id is assigned when it is built. All thirteen entities are
 * queued and saved by one commit. The view names are fixed Polish text and do not depend on
 * context.UserLanguage as the other seeders' names do.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddGridCRUContractUIViewDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only the grid code is passed to the check, so any existing view for this grid makes
            // the seeder skip the whole set.
            if (await context.UIViewDefinition.ExistsView(HorizonGridKey.GridCRUContract))
                return;

            // This is the only view with IsDefault true and the only one without a data filter.
            // Every view here has no owning user, IsPredefined and IsAgent true, IsUser false, and
            // its own random DefaultCode.
            var wykazUmow = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Wykaz umów",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = true,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom
            };

            // The filtered views below repeat these settings. Only the name and the linked filter
            // differ.
            var opublikowane = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Opublikowane",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = false,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom,
            };

            // Value is JSON whose Filters member is itself a JSON string, so it is escaped twice.
            // Once both layers are parsed, it holds "and" logic with a single eq condition
            // requiring HorizonFilter.OxStatus to equal 1.
            var opublikowaneFiltr = new UIViewDataFilter()
            {
                Id = Guid.NewGuid(),
                Key = "CRUContractFilter",
                Value = "{\"Operator\":null,\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.OxStatus\\\",\\\"value\\\":1,\\\"operator\\\":\\\"eq\\\"}]}\"}",
                UIViewDefinitionId = opublikowane.Id,
            };

            var opublikowaneZmienione = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Opublikowane (zmienione)",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = false,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom,
            };

            // This filter has the same shape as the previous one but compares OxStatus with 4.
            var opublikowaneZmienioneFiltr = new UIViewDataFilter()
            {
                Id = Guid.NewGuid(),
                Key = "CRUContractFilter",
                Value = "{\"Operator\":null,\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.OxStatus\\\",\\\"value\\\":4,\\\"operator\\\":\\\"eq\\\"}]}\"}",
                UIViewDefinitionId = opublikowaneZmienione.Id,
            };

            var robocze = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Robocze",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = false,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom,
            };

            // This filter is the same shape with OxStatus 0, linked to robocze.
            var roboczeFiltr = new UIViewDataFilter()
            {
                Id = Guid.NewGuid(),
                Key = "CRUContractFilter",
                Value = "{\"Operator\":null,\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.OxStatus\\\",\\\"value\\\":0,\\\"operator\\\":\\\"eq\\\"}]}\"}",
                UIViewDefinitionId = robocze.Id,
            };

            var wycofaneZPublikacji = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Wycofane z publikacji",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = false,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom,
            };

            // This filter is the same shape with OxStatus 3, linked to wycofaneZPublikacji.
            var wycofaneZPublikacjiFiltr = new UIViewDataFilter()
            {
                Id = Guid.NewGuid(),
                Key = "CRUContractFilter",
                Value = "{\"Operator\":null,\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.OxStatus\\\",\\\"value\\\":3,\\\"operator\\\":\\\"eq\\\"}]}\"}",
                UIViewDefinitionId = wycofaneZPublikacji.Id,
            };

            var przekazaneDoPublikacji = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Przekazane do publikacji",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = false,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom,
            };

            // This filter is the same shape with OxStatus 2, linked to przekazaneDoPublikacji.
            var przekazaneDoPublikacjiFiltr = new UIViewDataFilter()
            {
                Id = Guid.NewGuid(),
                Key = "CRUContractFilter",
                Value = "{\"Operator\":null,\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.OxStatus\\\",\\\"value\\\":2,\\\"operator\\\":\\\"eq\\\"}]}\"}",
                UIViewDefinitionId = przekazaneDoPublikacji.Id,
            };

            var przekazaneDoAktualizacji = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                Name = "Przekazane do aktualizacji",
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridCRUContract,
                UserIdentityId = null,
                IsDefault = false,
                IsUserDefined = false,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                PaginationMode = PaginationMode.HorizonCustom,
            };

            // This filter is the same shape with OxStatus 5, linked to przekazaneDoAktualizacji.
            // Across the six filtered views the values 0 to 5 are each used once.
            var przekazaneDoAktualizacjiFiltr = new UIViewDataFilter()
            {
                Id = Guid.NewGuid(),
                Key = "CRUContractFilter",
                Value = "{\"Operator\":null,\"Filters\":\"{\\\"logic\\\":\\\"and\\\",\\\"filters\\\":[{\\\"field\\\":\\\"HorizonFilter.OxStatus\\\",\\\"value\\\":5,\\\"operator\\\":\\\"eq\\\"}]}\"}",
                UIViewDefinitionId = przekazaneDoAktualizacji.Id,
            };

            // The default view is queued first, then each filtered view directly followed by its
            // own filter.
            await context.UIViewDefinition.AddAsync(wykazUmow);
            await context.UIViewDefinition.AddAsync(opublikowane);
            await context.UIViewDataFilter.AddAsync(opublikowaneFiltr);
            await context.UIViewDefinition.AddAsync(opublikowaneZmienione);
            await context.UIViewDataFilter.AddAsync(opublikowaneZmienioneFiltr);
            await context.UIViewDefinition.AddAsync(robocze);
            await context.UIViewDataFilter.AddAsync(roboczeFiltr);
            await context.UIViewDefinition.AddAsync(wycofaneZPublikacji);
            await context.UIViewDataFilter.AddAsync(wycofaneZPublikacjiFiltr);
            await context.UIViewDefinition.AddAsync(przekazaneDoPublikacji);
            await context.UIViewDataFilter.AddAsync(przekazaneDoPublikacjiFiltr);
            await context.UIViewDefinition.AddAsync(przekazaneDoAktualizacji);
            await context.UIViewDataFilter.AddAsync(przekazaneDoAktualizacjiFiltr);

            // One commit saves all seven views and six filters together.
            await context.CommitAsync();
        }
    }
}
