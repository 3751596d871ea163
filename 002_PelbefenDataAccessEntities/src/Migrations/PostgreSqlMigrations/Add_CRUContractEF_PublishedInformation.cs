using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Models.PostgreSQLEntityContext))]
    [Migration("20260630105925_Add_CRUContractEF_PublishedInformation")]
    public partial class Add_CRUContractEF_PublishedInformation : Migration
    {
    }
}
