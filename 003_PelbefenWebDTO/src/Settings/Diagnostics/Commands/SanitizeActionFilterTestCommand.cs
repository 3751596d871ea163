/*
 * Diagnostics command that carries test input in three forms side by side: one string, a list of
 * strings and a list of attribute values. It derives from Command rather than CreateCommand or
 * UpdateCommand.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Settings.Diagnostics.Commands;

public class SanitizeActionFilterTestCommand : Command
{
    public String StringValue { get; set; }
    public List<String> StringValues { get; set; }
    public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
}
