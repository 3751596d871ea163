/*
 * Names three tenancy layouts: single tenant, tenants sharing one database, or several databases.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public enum DatabaseTenancyMode {
    SingleTenant_SingleDatabase,

    MultiTenant_SingleDatabase,

    MultiTenant_MultiDatabase
}
