/*
 * Reads the type of a single asset in one database query: the type's id, plus its name and full
 * path name in the current user's language. The result is projected straight into the DTO without
 * loading any entities.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.AssetManagement.Assets.Asset, Pelbefen.DataAccess.Entities.Models.AssetEF>
    {
        /// <summary>
        /// The DTO's Id is the asset type's id, not assetId. The language comes from
        /// _context.UserLanguage when the query runs. If several entries share that language code,
        /// FirstOrDefault takes any one of them, because no order is given.
        /// </summary>
        public async Task<Pelbefen.Web.DTO.CMDB.AssetCIType.AssetCITypeWithNameDto> GetAssetWithType(Guid assetId)
        {
            // Yields null when no asset has this id; a type name without an entry in the user's
            // language comes back as null Text.
            var dbResult = await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => new AssetCITypeWithNameDto()
                {
                    Id = x.AssetType.Id,
                    Name = x.AssetType.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text,
                    FullPathName = x.AssetType.FullPathName.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text
                }).FirstOrDefaultAsync();
            return dbResult;

        }
    }
}
