/*
 * Moves the logo, menu logo and login background settings, stored as base64 image data in
 * configuration, into file resources and replaces each setting's value with the new resource's id.
 * Each setting is handled on its own: a blank or missing value is skipped, and any exception from
 * decoding, saving or editing is swallowed, leaving that setting as it was. A single commit at the
 * end saves all edits.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ConvertGeneralConfigurationInlineImagesToResourcesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var configurationLogo = (await context.Configuration.GetByKey(ConfigurationKey.Logo)).Data?.FirstOrDefault();
            var configurationMenuLogo = (await context.Configuration.GetByKey(ConfigurationKey.MenuLogo)).Data?.FirstOrDefault();
            var configurationLoginBackground = (await context.Configuration.GetByKey(ConfigurationKey.LoginBackground)).Data?.FirstOrDefault();

            var fileResourceService = new FileResourceService(context);


            FileResource resource;
            // A null entry or a blank value skips this step entirely.
            if (!string.IsNullOrWhiteSpace(configurationLogo?.Value))
            {
                try
                {
                    // Convert.FromBase64String throws on text that is not base64. An already
                    // converted value is a Guid string containing hyphens, so on a repeat run this
                    // throws, is caught, and leaves the value unchanged.
                    resource = new FileResource(Convert.FromBase64String(configurationLogo.Value), "image/*", "PelbefenLogo");
                    await fileResourceService.SaveFileResource(resource);
                    // The value is replaced only after the save succeeds, so a failed save leaves
                    // the original base64 data in place.
                    configurationLogo.Value = resource.Id.ToString();
                    await context.Configuration.EditAsync(configurationLogo);
                }
                catch { }
            }

            if (!string.IsNullOrWhiteSpace(configurationMenuLogo?.Value))
            {
                try
                {
                    resource = new FileResource(Convert.FromBase64String(configurationMenuLogo.Value), "image/*", "PelbefenMenuLogo");
                    await fileResourceService.SaveFileResource(resource);
                    configurationMenuLogo.Value = resource.Id.ToString();
                    await context.Configuration.EditAsync(configurationMenuLogo);
                }
                catch { }
            }

            if (!string.IsNullOrWhiteSpace(configurationLoginBackground?.Value))
            {
                try
                {
                    resource = new FileResource(Convert.FromBase64String(configurationLoginBackground.Value), "image/*", "PelbefenLoginBackground");
                    await fileResourceService.SaveFileResource(resource);
                    configurationLoginBackground.Value = resource.Id.ToString();
                    await context.Configuration.EditAsync(configurationLoginBackground);
                }
                catch { }
            }

            // Commits whatever edits succeeded; a setting whose step threw keeps its old value.
            await context.CommitAsync();
        }
    }
}
