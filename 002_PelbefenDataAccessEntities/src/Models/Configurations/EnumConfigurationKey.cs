namespace Pelbefen.DataAccess.Entities.Models.Configurations;

public enum EnumConfigurationKey
{
    None = 0
}
