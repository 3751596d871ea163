/*
 * Private helpers of the asset repository that read through the shared context and change no data.
 * One checks that an asset type id names an existing type with no child types, and throws
 * ArgumentException if it does not. The other picks a person's name from the display name or from
 * the first and last names.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    private async Task EnsureAssetLeafTypeExistsAsync(Guid assetTypeId)
    {
        // The child check runs as a subquery in the same round trip. SingleOrDefault throws if the
        // id matches more than one row.
        var assetType = await _context.AssetCIType
            .AsNoTracking()
            .Where(x => x.Id == assetTypeId)
            .Select(x => new
            {
                x.Id,
                HasSubtypes = _context.AssetCIType.Any(child => child.ParentId == x.Id)
            })
            .SingleOrDefaultAsync();

        if (assetType == null)
        {
            throw new ArgumentException("Asset type does not exist.", nameof(assetTypeId));
        }

        if (assetType.HasSubtypes)
        {
            throw new ArgumentException(
                "Assets can only be loaded for a leaf asset type.",
                nameof(assetTypeId));
        }
    }

    private async Task<string> QueryGetPersonFullName(Guid? id)
    {
        var person = await _context.Person
            .Where(x => x.Id == id)
            .Select(x => new
            {
                x.FirstName,
                x.LastName,
                x.DisplayName
            })
            .FirstOrDefaultAsync();

        // With FirstName "Ana", LastName "Lee" and an empty DisplayName, the result is "Ana Lee".
        return !string.IsNullOrEmpty(person!.DisplayName)
            ? person.DisplayName!
            : $"{person.FirstName} {person.LastName}";
    }
}
