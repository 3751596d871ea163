namespace Pelbefen.DataAccess.Entities.Models.Configurations;

public enum EnumConfigurationGroupMode
{
    Applied = 0
}
