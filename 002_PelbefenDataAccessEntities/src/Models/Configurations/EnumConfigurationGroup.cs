namespace Pelbefen.DataAccess.Entities.Models.Configurations;

public enum EnumConfigurationGroup
{
    None = 0
}
