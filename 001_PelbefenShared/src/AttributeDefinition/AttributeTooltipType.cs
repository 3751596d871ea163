namespace Pelbefen.Shared.AttributeDefinition;

/// <summary>
/// How an attribute's tooltip is shown. No caller names a member yet.
/// </summary>
public enum AttributeTooltipType
{

}
