/*
 * Backfills missing labels on form attributes. It loads all property form attributes and all asset
 * CI type form attributes with their linked attribute labels. Any row whose Label is null gets the
 * English text of its attribute's label. All edits are saved by one commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class FormsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Eager-loads each attribute and its label entries so the label text can be read inside
        // the loop.
        var allPropertyFormAttributes = (await context.FormAttributeRepository.GetAllAsync(new DataQuery()
            .AddWith(nameof(FormAttribute.Attribute))
            .AddWith($"{nameof(FormAttribute.Attribute)}.{nameof(FormAttribute.Attribute.Label)}.Entries")))
            .Data;

        foreach (var propertyFormAttribute in allPropertyFormAttributes)
        {
            // Rows that already have a label are skipped, so rerunning only touches rows still
            // lacking one.
            if (propertyFormAttribute.Label is null)
            {
                // The null-forgiving operator assumes a label exists; a missing one throws
                // NullReferenceException here.
                propertyFormAttribute.Label = propertyFormAttribute.Attribute.Label!.TextEn;

                await context.FormAttributeRepository.EditAsync(propertyFormAttribute);
            }
        }
        // The same backfill is applied to CI type form attributes.
        var allCItypeFormAttributes = (await context.AssetCITypeFormAttributeRepository.GetAllAsync(new DataQuery()
            .AddWith(nameof(AssetCITypeFormAttribute.Attribute))
            .AddWith($"{nameof(AssetCITypeFormAttribute.Attribute)}.{nameof(AssetCITypeFormAttribute.Attribute.Label)}.Entries")
            .AddWith(nameof(AssetCITypeFormAttribute.AssetCIType))))
            .Data;

        foreach (var allCItypeFormAttribute in allCItypeFormAttributes)
        {
            if (allCItypeFormAttribute.Label is null)
            {
                allCItypeFormAttribute.Label = allCItypeFormAttribute.Attribute.Label!.TextEn;

                await context.AssetCITypeFormAttributeRepository.EditAsync(allCItypeFormAttribute);
            }
        }

        // One commit saves the edits from both loops.
        await context.CommitAsync();
    }
}
