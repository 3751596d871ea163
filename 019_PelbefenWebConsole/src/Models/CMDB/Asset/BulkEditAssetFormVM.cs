/*
 * Builds the modal form for editing attributes on several assets at once. Each incoming attribute
 * is mapped to a form value, indexed by its position, and starts out neither required nor enabled.
 * The asset image attribute also gets a large image upload tied to the tenant.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class BulkEditAssetFormVM : ModalAttributeContentVM
    {
        public List<Guid> AssetIds { get; set; }

        /// <summary>
        /// Leaves AssetIds unset; only the other constructor fills AssetIds and Attributes.
        /// </summary>
        public BulkEditAssetFormVM() : base("Assets/BulkEditAttributesView") { }

        public BulkEditAssetFormVM(List<FormAttributeDto> attributeList, List<Guid> assetIds, IMapper mapper, Guid tenantId) : base("Assets/BulkEditAttributesView")
        {
            AssetIds = assetIds;
            Attributes = new List<FormAttributeValueVM>();
            foreach(var attribute in attributeList)
            {
                var attrVm = mapper.Map<FormAttributeValueVM>(attribute);
                // The index is the count before this Add, so the attributes are numbered 0, 1, 2
                // in list order.
                attrVm.AttributeIndex = Attributes.Count;
                // Both flags are cleared for every attribute, whatever the mapped definition held.
                attrVm.Required = false;
                attrVm.Enabled = false;
                if (attrVm.Attribute.SystemAttributeCode == SystemAttributeCode.AssetImage)
                {
                    attrVm.ImageUpload = new ImageUploadVM("Assets", tenantId, ImageContainerSize.Large);
                }
                Attributes.Add(attrVm);
            }
        }
    }
}
