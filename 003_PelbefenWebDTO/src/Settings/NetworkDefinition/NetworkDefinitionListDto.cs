/*
 * Slim row for network definition lists: id and name only.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition
{
    public class NetworkDefinitionListDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
