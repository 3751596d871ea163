/*
 * Adds one predefined, non-agent documents-grid view for each document type that does not have one
 * yet, and then commits. It loads every document type and every default view template, keeps the
 * types with no matching template, and queues a new view for each of them. Each new view carries
 * one data filter that limits the grid to that type. All additions are saved in one commit at the
 * end.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class DocumentTypeClientViewDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            // Only the Data collections of the two results are used; their other fields are not
            // checked.
            var valuesList = await context.DocumentTypeRepository.GetAllAsync();
            var types = valuesList.Data;

            var defaultViewsResult = await context.UIViewDefinition.GetAllDefaultTemplate();
            var views = defaultViewsResult.Data;

            // A template counts as present only if four things match: its DefaultCode equals the
            // type's Id, it is on the documents grid, it is predefined, and IsAgent is false. So
            // an agent template for the same type does not stop a client view from being added.
            var missing = types.Where(x =>
                 !views.Any(v =>
                     v.DefaultCode == x.Id &&
                     v.ViewCode == HorizonGridKey.GridDocuments &&
                     v.IsPredefined == true &&
                     v.IsAgent == false
                 ));

            foreach (var type in missing)
            {
                // For a type named "Invoice" the view is named "Invoice client template".
                var missingView = new UIViewDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = type.Name + " client template",
                    ViewType = UIViewType.Default,
                    ViewCode = HorizonGridKey.GridDocuments,
                    DefaultCode = type.Id,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = false,
                    IsUser = true,
                    UIConfigurations = new(),
                    UIViewDataFilters = new()
                    {
                        new UIViewDataFilter(){
                            // The filter value is a DocumentTypeDataFilter holding only this
                            // type's Id, turned into a string by GetFormattedString.
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            Key = "DocumentTypeDataFilter",
                            Value = new DocumentTypeDataFilter(){ DocumentTypeIds = new() {type.Id } }.GetFormattedString()
                        }
                    }
                };
                // Views are queued one by one and nothing is saved until the commit below.
                await context.UIViewDefinition.AddAsync(missingView);
            }

            // This commit runs even when no type is missing.
            await context.CommitAsync();
        }
    }
}
