/*
 * Builds the EditAttributes partial for one asset: it loads the asset, keeps only its editable
 * attributes with system attributes placed first, and turns each one into an
 * AttributeValueForManipulationDto inside an UpdateAssetAttributesCommand.
 */
using System.Net;
using System.Text.RegularExpressions;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Settings;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.CMDB.Asset;

namespace Pelbefen.Web.Console.Controllers;

public partial class AssetsController : FileUploadController
{
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> EditAttributes(Guid id)
    {
        var asset = await this.apiContext.Assets.GetById(id);
        // Only a null response object gives 404; the code below reads asset.Content.
        if (asset == null)
        {
            return NotFound();
        }

        var availableAttributes = asset.Content.SelectedAttributesDetail.Where(a => a.Attribute.Editable).ToList();
        // Where keeps the original order, so each group stays in order; the list [custom A, system
        // B, custom C] becomes [B, A, C].
        availableAttributes = availableAttributes.Where(a => a.Attribute.ToAttribute().IsSystemAttribute()).Concat(availableAttributes.Where(a => !a.Attribute.ToAttribute().IsSystemAttribute())).ToList();

        var model = new UpdateAssetAttributesCommand();
        // Value is the string form of IdValue, or null when IdValue is null; every entry gets the
        // same Partition value.
        model.AttributeValueList = availableAttributes.Select(a => new Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto()
        {
            AttributeId = a.Attribute.IdCode.GetValueOrDefault(),
            Value = a.IdValue?.ToString(),
            IdValue = a.IdValue,
            Partition = Abstraction.Common.Utilities.GuidExtensions.EmptyGuid,
        }).ToList();
        return PartialView(nameof(EditAttributes), model);
    }
}
