/*
 * Adds the AssetLoanEndDate system attribute for assets in the CMDB module, a DateTime value shown
 * with a TimerTextBox control, and commits right away. There is no lookup for an existing
 * definition first. The arguments follow the same order as the other asset attribute seeders and
 * end with the flags false, true, true, false.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AttributeDefinitionAssetLoanEndDateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Asset,
                AttributeDataType.DateTime,
                AttributeControlType.TimerTextBox,
                SystemAttributeCode.AssetLoanEndDate,
                "AssetLoanEndDate",
                "Wypożyczono do",
                "Loan end date",
                "Ende der Ausleihe",
                "Fecha de finalización del préstamo",
                false,
                true,
                true,
                false);
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        await context.CommitAsync();
    }
}
