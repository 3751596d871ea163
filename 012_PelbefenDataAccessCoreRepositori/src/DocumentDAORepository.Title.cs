/*
 * Resolves a short display title for a document by reading only its Number and Name for the given
 * id and returning the first non-empty one, with Number taking priority over Name.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Core.Documents;
using System;
using Pelbefen.Shared;
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System.Data.Common;
using System.Web;
using Pelbefen.DataAccess.Core.Extensions;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Kendo.Mvc;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {

        public async Task<string> GetDocumentTitle(Guid documentId)
        {
            // Projecting to an anonymous type lets the query fetch just these two columns rather
            // than the whole entity.
            var data = await GetEntityRepository()
                .Where(x => x.Id == documentId)
                .Select(y => new { y.Number, y.Name })
                .FirstOrDefaultAsync();

            // A missing document and a document whose Number and Name are both null or empty both
            // yield an empty string, so this method always returns a non-null value.
            if (data == null) return "";
            if (!string.IsNullOrEmpty(data.Number)) return data.Number;
            if (!string.IsNullOrEmpty(data.Name)) return data.Name;
            return "";
        }
    }
}
