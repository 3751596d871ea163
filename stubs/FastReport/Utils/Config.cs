// Stands in for FastReport.Utils.Config: process-wide engine settings. This stand-in runs no report
// scripts, so script security is always in force whatever the flag says.
namespace FastReport.Utils;

public static class Config
{
    public static bool EnableScriptSecurity { get; set; } = true;
}
