/*
 * Imports asset vendors and their models from a semicolon-separated CSV in the Resources folder
 * under the application base directory. GetAssetVendorDataList turns each data row into a vendor
 * and model pair, and SeedDataAsync groups the pairs by vendor name so each vendor is added once
 * with all its models before a single commit.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
public class AssetVendorModelsImportDataSeeder : IDataSeeder
{
    public class AssetVendorData
    {
        public string Vendor { get; set; }
        public string Model { get; set; }

        public AssetVendorData()
        {

        }

        public AssetVendorData(string v, string m)
        {
            Vendor = v;
            Model = m;
        }
    }

    public async Task SeedDataAsync(DAOContext context)
    {

        var vendors = new List<AssetVendor>();

        foreach (var item in GetAssetVendorDataList())
        {
            // Names are compared after ToUpper, so rows with 'abc' and 'ABC' share one vendor,
            // which keeps the spelling of the first row seen.
            var vendor = vendors.Where(x => x.Name.ToUpper() == item.Vendor.ToUpper()).FirstOrDefault();
            if(vendor == null)
            {
                vendor = new AssetVendor()
                {
                    Name = item.Vendor,             
                };

                vendor.Models = new List<AssetVendorModel>();
                vendor.Models.Add(new AssetVendorModel()
                {
                    Name = item.Model,
                    VendorId = vendor.Id
                });

                vendors.Add(vendor);
            }
            else
            {
                vendor.Models.Add(new AssetVendorModel()
                {
                    Name = item.Model,
                    VendorId = vendor.Id
                });
            }
        }

        foreach (var vendor in vendors)
        {
            await context.AssetVendorRepository.AddAsync(vendor);
        }
        await context.CommitAsync();
    }

    public List<AssetVendorData> GetAssetVendorDataList()
    {
        var result = new List<AssetVendorData>();

        var csvString = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "AssetVendorModels.csv"));

        // Starting at -1 makes the first row index 0, which is skipped as the header.
        var i = -1;
        // Rows are split on CRLF or LF line endings.
        foreach (var row in csvString.Replace("\r\n", "\n").Split("\n"))
        {
            i++;
            if (i == 0)
            {
                continue;
            }

            // An empty row ends reading, so no row after a blank line is imported.
            if(string.IsNullOrEmpty(row))
            {
                return result;
            }

            // The first field is the vendor and the second the model; any further fields are
            // ignored.
            result.Add(new AssetVendorData(row.Split(";")[0] ?? "", row.Split(";")[1] ?? "" ));
        }

        return result;
    }
}
