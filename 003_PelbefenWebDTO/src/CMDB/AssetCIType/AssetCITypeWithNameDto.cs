/*
 * Slim CI type view that gives the name and full path name as plain strings instead of translation
 * objects.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetCIType
{
    public class AssetCITypeWithNameDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string FullPathName { get; set; }

    }
}
