using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

using static Pelbefen.Shared.AttributeChangeType;
using Pelbefen.Shared;
using AutoMapper;
using LinqKit;


namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AssetDAORepository : CRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
{
    /// <summary>
    /// Writes a date for one asset attribute and logs old and new values in the asset history.
    /// Returns the SaveChangesAsync count. The built-in column writes below are not part of that
    /// count.
    /// </summary>
    public async Task<int> SavePropertyValue3(Guid assetId, Guid? attributeId, DateTime dateTimeValue, Guid callingIdentityId)
    {
        DateTime? OldValue = null;

        // A null attributeId or an unknown id leaves definition null, so the custom-attribute
        // branch runs.
        var definition = await _context.AttributeDefinition.FirstOrDefaultAsync(x => x.Id == attributeId);

        if (definition?.SystemAttributeCode is Guid systemAttributeCode) // Falls das Attribut ein Standard Attribut ist, wird es in der Asset-Table abgelegt.
        {
            // The old value must be read before the ExecuteUpdateAsync below overwrites the
            // column, or the history would record the new date twice.
            OldValue = await GetAssetDateTimePropertyValue(assetId, definition.Name.Replace("Asset", ""));

            // ExecuteUpdateAsync goes straight to the database, right away, outside the change
            // tracker. The column changes even if the later SaveChangesAsync fails.
            if (systemAttributeCode == SystemAttributeCode.AssetPurchaseDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x=>x.AcquisitionDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetManufactureDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.ManufactureDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetWarrantyExpired)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.WarrantyExpiryDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetExpiryDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.EoLDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetSupportDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.ServiceSupportEndDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetNextReviewDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.NextReviewDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetLastReviewDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.LastReviewDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetLastSeenDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.LastSeen, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.IssueConfirmationDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.ReturnConfirmationDate, dateTimeValue));
            if (systemAttributeCode == SystemAttributeCode.AssetLoanEndDate)
                await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(x => x.LoanEndDate, dateTimeValue));
        }
        else // Falls das Attribut ein individuell definiertes Attribut ist.
        {
            // Takes the first value row for this asset and definition; this branch assumes each
            // pair has at most one row.
            var Attribute = _context.AssetAttributeValue.Where(x => x.ParentId == assetId && x.DefinitionId == attributeId).FirstOrDefault();

            if (Attribute is not null)
            {
                // The old value is captured before the tracked entity changes; the change is
                // written by SaveChangesAsync.
                OldValue = Attribute.DateTimeValue;
                Attribute.DateTimeValue = dateTimeValue;
            }
            else
            {
                // With no existing row, OldValue stays null, so the history shows no old value.
                // attributeId.Value throws if attributeId is null.
                await _context.AssetAttributeValue.AddAsync(new AttributeValueEF<AssetEF>
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    ParentId = assetId,
                    DefinitionId = attributeId.Value,
                    DateTimeValue = dateTimeValue
                });
            }
        }

        // Both values use the same fixed "dd.MM.yyyy HH:mm:ss" pattern, e.g. 2024-03-05 14:07:09
        // becomes "05.03.2024 14:07:09".
        var history = PrepareAssetHistory(
            assetId,
            attributeId,
            null,
            OldValue?.ToString("dd.MM.yyyy HH:mm:ss"),
            null, // oldValueGuid
            dateTimeValue.ToString("dd.MM.yyyy HH:mm:ss"),
            AssetHistory,
            callingIdentityId);

        await _context.AssetHistory.AddAsync(history);
        return await _context.SaveChangesAsync();
    }
}
