/*
 * Entity Framework Core schema migration for SQL Server that adds nine nullable columns, three to
 * CRUContractParty and six to CRUContract, and removes them again on rollback. The columns come in
 * sets of three that share a prefix: an Authority text column, a LegalBasis int column and a
 * LegalBasisOther text column. The attributes tie the migration to MSSQLEntityContext and give it
 * the identifier EF Core uses to record and order applied migrations.
 */
namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    using Microsoft.EntityFrameworkCore.Migrations;
    using Pelbefen.DataAccess.Entities.Models;

    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260602123212_Add_CRUContract_Disclosure")]
    public partial class Add_CRUContract_Disclosure : Migration
    {
        /// <summary>
        /// Every column is added as nullable, so SQL Server fills existing rows with NULL and the
        /// migration can run on populated tables without default values.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // First set of three, on CRUContractParty; the text columns use nvarchar(max), which
            // puts no length limit on stored values.
            migrationBuilder.AddColumn<string>(
                name: "InformationConfidentialityExclusionAuthority",
                table: "CRUContractParty",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "InformationConfidentialityExclusionLegalBasis",
                table: "CRUContractParty",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InformationConfidentialityExclusionLegalBasisOther",
                table: "CRUContractParty",
                type: "nvarchar(max)",
                nullable: true);

            // The two sets on CRUContract differ only in their Subject and SubjectValue prefixes,
            // and each again pairs one int column with two nvarchar(max) columns.
            migrationBuilder.AddColumn<string>(
                name: "SubjectConfidentialityExclusionAuthority",
                table: "CRUContract",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SubjectConfidentialityExclusionLegalBasis",
                table: "CRUContract",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubjectConfidentialityExclusionLegalBasisOther",
                table: "CRUContract",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubjectValueConfidentialityExclusionAuthority",
                table: "CRUContract",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "SubjectValueConfidentialityExclusionLegalBasis",
                table: "CRUContract",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SubjectValueConfidentialityExclusionLegalBasisOther",
                table: "CRUContract",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up by dropping the same nine columns from the same tables; any values written
        /// to them since Up ran are lost, and running Down when a column is already absent makes
        /// that drop fail.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "InformationConfidentialityExclusionAuthority",
                table: "CRUContractParty");

            migrationBuilder.DropColumn(
                name: "InformationConfidentialityExclusionLegalBasis",
                table: "CRUContractParty");

            migrationBuilder.DropColumn(
                name: "InformationConfidentialityExclusionLegalBasisOther",
                table: "CRUContractParty");

            migrationBuilder.DropColumn(
                name: "SubjectConfidentialityExclusionAuthority",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "SubjectConfidentialityExclusionLegalBasis",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "SubjectConfidentialityExclusionLegalBasisOther",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "SubjectValueConfidentialityExclusionAuthority",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "SubjectValueConfidentialityExclusionLegalBasis",
                table: "CRUContract");

            // Each name and table here must match its AddColumn in Up exactly; a mismatch makes
            // the drop fail and leaves the added column in place.
            migrationBuilder.DropColumn(
                name: "SubjectValueConfidentialityExclusionLegalBasisOther",
                table: "CRUContract");
        }
    }
}
