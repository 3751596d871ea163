/*
 * Update counterpart of the tag create command, with the same required title and optional color.
 */
using System.ComponentModel.DataAnnotations;
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Tags.Queries;

namespace Pelbefen.Web.DTO.Core.Tags.Commands;

public class UpdateTagCommand : UpdateCommand
{
    [Required]
    public string Title { get; set; }

    public string Color { get; set; }
}
