/*
 * Sets a configuration item's DisplayValue and then hands the item to the repository for adding or
 * editing. When the configured display-value mask is not blank, the mask's name and description
 * placeholders are filled from the item. Otherwise the item takes the display value of its person,
 * then of its asset, and falls back to a name. Each instance wraps exactly one item, chosen by the
 * constructor used.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.CMDB
{
    public class ConfigurationItemRepositoryService
    {
        private const string NamePlaceholder = "{ConfigurationItem.Name}";
        private const string DescriptionPlaceholder = "{ConfigurationItem.Description}";
        readonly DAOContext context;
        private readonly ConfigurationItem? configurationItem;
        private readonly ConfigurationItemToEdit? configurationItemToEdit;

        /// <summary>
        /// Only AddAsync and EditAsync use this item; EditConfigurationItemAsync needs the other
        /// constructor, because the field it reads stays null here.
        /// </summary>
        public ConfigurationItemRepositoryService(DAOContext context, ConfigurationItem configurationItem)
        {
            this.context = context;
            this.configurationItem = configurationItem;
        }

        /// <summary>
        /// Only EditConfigurationItemAsync works with this constructor, since AddAsync and
        /// EditAsync read the configurationItem field, which stays null.
        /// </summary>
        public ConfigurationItemRepositoryService(DAOContext context, ConfigurationItemToEdit configurationItemToEdit)
        {
            this.context = context;
            this.configurationItemToEdit = configurationItemToEdit;
        }

        /// <summary>
        /// On add, the person or asset must exist before its display value is used, and the
        /// fallback keeps a DisplayValue already supplied and uses Name only when it is empty.
        /// </summary>
        public async Task AddAsync()
        {
            var mask = await GetDisplayValueMaskAsync();
            configurationItem.DisplayValue = !string.IsNullOrWhiteSpace(mask)
                ? ApplyMask(mask, configurationItem.Name, configurationItem.Description)
                : await ResolveDisplayValueAsync(configurationItem.PersonId, configurationItem.AssetId, string.IsNullOrEmpty(configurationItem.DisplayValue) ? configurationItem.Name : configurationItem.DisplayValue, verifyExists: true);
            await context.ConfigurationItemRepository.AddAsync(configurationItem);
        }

        /// <summary>
        /// On edit, existence is not checked and the fallback is always Name, so any previous
        /// DisplayValue is replaced.
        /// </summary>
        public async Task EditAsync()
        {
            var mask = await GetDisplayValueMaskAsync();
            configurationItem.DisplayValue = !string.IsNullOrWhiteSpace(mask)
                ? ApplyMask(mask, configurationItem.Name, configurationItem.Description)
                : await ResolveDisplayValueAsync(configurationItem.PersonId, configurationItem.AssetId, configurationItem.Name, verifyExists: false);
            await context.ConfigurationItemRepository.EditAsync(configurationItem);
        }

        public async Task EditConfigurationItemAsync()
        {
            var mask = await GetDisplayValueMaskAsync();
            configurationItemToEdit.DisplayValue = !string.IsNullOrWhiteSpace(mask)
                ? ApplyMask(mask, configurationItemToEdit.Name, configurationItemToEdit.Description)
                : await ResolveDisplayValueAsync(configurationItemToEdit.PersonId, configurationItemToEdit.AssetId, configurationItemToEdit.Name, verifyExists: false);
            await context.ConfigurationItemRepository.EditConfigurationItemAsync(configurationItemToEdit);
        }

        /// <summary>
        /// An empty default means that when the key is not configured, the mask is skipped and
        /// resolution by person or asset applies.
        /// </summary>
        private Task<string> GetDisplayValueMaskAsync()
            => context.Configuration.GetValueByKey(ConfigurationKey.ConfigurationItemListDisplayValueMask, string.Empty);

        /// <summary>
        /// With mask "{ConfigurationItem.Name} - {ConfigurationItem.Description}", Name "PC-01" and
        /// no description, the result is "PC-01 - ".
        /// </summary>
        private static string ApplyMask(string mask, string name, string? description)
            => mask
                .Replace(NamePlaceholder, name ?? string.Empty)
                .Replace(DescriptionPlaceholder, description ?? string.Empty);

        /// <summary>
        /// A person takes precedence over an asset; with verifyExists set, an id whose record is
        /// missing is skipped and the next source is tried.
        /// </summary>
        private async Task<string> ResolveDisplayValueAsync(Guid? personId, Guid? assetId, string fallback, bool verifyExists)
        {
            if (personId.HasValue && (!verifyExists || await context.PersonDAORepository.Exists(personId.GetValueOrDefault())))
            {
                return await context.PersonDAORepository.GetPersonDisplayValue(personId);
            }

            if (assetId.HasValue && (!verifyExists || await context.AssetRepository.Exists(assetId.GetValueOrDefault())))
            {
                return await context.AssetRepository.GetAssetDisplayValue(assetId.GetValueOrDefault());
            }

            return fallback;
        }
    }
}
