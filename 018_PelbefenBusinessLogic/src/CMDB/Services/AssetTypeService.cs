/*
 * Rebuilds the stored multilingual full path names of asset CI types after the hierarchy changes.
 * UpdateChildrenFullPathName walks down the tree depth first: it recomputes and commits each
 * child, then recurses into that child's children. UpdateParentsFullPathName recomputes each type
 * returned for the ancestors. Both use GenerateFullPathName, which climbs ParentId links to the
 * root and joins the names separately for each language.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Services;
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;

public class AssetTypeService
{
    // Update children of type
    public static async Task UpdateChildrenFullPathName(
        DAOContext context,
        AssetCIType ciType)
    {
        var children = context.AssetCITypesRepository
            .GetChilds(ciType.Id)
            .Data;

        foreach (var child in children)
        {
            // Recompute FullPathName from leaf to root
            var fullPathName = await GenerateFullPathName(context, child);

            // Only the Entries are copied, so the child keeps its existing FullPathName
            // translation object.
            child.FullPathName.Entries = fullPathName.Entries;

            await context.AssetCITypesRepository.EditAsync(child);
            // Each child is committed before the recursion below, so a child's edit is saved
            // before any of its descendants are edited.
            await context.CommitAsync();

            // Recurse downwards
            await UpdateChildrenFullPathName(context, child);
        }
    }
    // Update parents of type
    public static async Task UpdateParentsFullPathName(
        DAOContext context,
        AssetCIType ciType)
    {
        // Each parent's path is built from Name values only, never from another FullPathName, so
        // the order of this list does not change the results.
        var parents = context.AssetCITypesRepository
            .GetParentsRecuresive(ciType.Id)
            .Data;

        foreach (var parent in parents)
        {
            // Recompute FullPathName from leaf to root
            var fullPathName = await GenerateFullPathName(context, parent);

            parent.FullPathName.Entries = fullPathName.Entries;

            await context.AssetCITypesRepository.EditAsync(parent);
            await context.CommitAsync();
        }
    }

    // Generate fullpathname
    private static async Task<Translation> GenerateFullPathName(DAOContext context, AssetCIType c)
    {
        // The leaf name comes first, and each ancestor is inserted at the front, so root Hardware,
        // child Server and leaf Blade give "Hardware \ Server \ Blade".
        var segments = new List<Translation>
        {
            c.Name
        };

        Guid? parentId = c.ParentId;

        while (parentId.HasValue)
        {
            var parent = (await context.AssetCITypesRepository.GetAsync(
                    parentId.Value,
                    new DataQuery().AddWith("Name.Entries")
                )).Data
                .FirstOrDefault();

            // A missing parent stops the climb, so the path starts at the last ancestor found.
            if (parent == null)
            {
                break;
            }

            segments.Insert(0, parent.Name);
            parentId = parent.ParentId;
        }

        // A null text in one segment is joined as an empty string.
        var textEn = string.Join(" \\ ", segments.Select(x => x.TextEn));
        var textPl = string.Join(" \\ ", segments.Select(x => x.TextPl));
        var textDe = string.Join(" \\ ", segments.Select(x => x.TextDe));
        var textEs = string.Join(" \\ ", segments.Select(x => x.TextEs));
        var textFr = string.Join(" \\ ", segments.Select(x => x.TextFr));
        var textVi = string.Join(" \\ ", segments.Select(x => x.TextVi));
        var textNl = string.Join(" \\ ", segments.Select(x => x.TextNl));

        var fullPathNameTranslation = Translation.CreateSystem(
            $"AssetCIType_{c.Id}_FullPathName",
            textEn,
            textPl,
            textDe,
            textEs,
            textFr,
            textVi,
            textNl
        );

        return fullPathNameTranslation;
    }
}
