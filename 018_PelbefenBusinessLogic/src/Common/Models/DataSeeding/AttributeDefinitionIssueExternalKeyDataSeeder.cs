/*
 * Defines the IssueExternalKey system attribute for the HelpDesk module: a String value on the
 * BuiltInSchema type, edited with a single-line text control. It is saved only when no attribute
 * with that system code is stored yet. The definition is always built first, and its code is then
 * read back for the existence check. The add and the commit run together, so a run after the code
 * exists adds nothing.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Models;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;


public class AttributeDefinitionIssueExternalKeyDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        AttributeDefinition IssueExternalKey = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.HelpDesk,
            BusinessObjectType.BuiltInSchema,
            AttributeDataType.String,
            AttributeControlType.SingleLineText,
            SystemAttributeCode.IssueExternalKey,
            "IssueExternalKey",
            "Klucz zewnętrzny",
            "External key",
            "Externer Schlüssel",
            "Clave externa",
            false,
            false,
            false,
            false
        );

        // The code is read from the built object rather than from the constant. The ! and .Value
        // rely on CreateSystem having set it, since .Value on a null nullable throws
        // InvalidOperationException.
        if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(IssueExternalKey.SystemAttributeCode!.Value))
        {
            await context.AttributeDefinitionDAORepository.AddAsync(IssueExternalKey);
            await context.CommitAsync();
        }
    }
}
