/*
 * Extends the PostgreSQL schema of PostgreSQLEntityContext with nine nullable columns, three on
 * CRUContractParty and six on CRUContract, grouped in triples of an Authority text column, a
 * LegalBasis integer column and a LegalBasisOther text column. Up adds the columns and Down drops
 * exactly the same nine, so reverting restores the earlier schema but loses any values written to
 * them. Because every column allows NULL, existing rows simply get NULL and no default is needed.
 * The Migration attribute's timestamped id is what EF Core sorts by to decide when this runs
 * relative to other migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
#nullable disable


#pragma warning disable CA1814 // PreferJaggedArraysOverMultidimensional
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
[Migration("20260602123502_Add_CRUContract_Disclosure")]
public partial class Add_CRUContract_Disclosure : Migration {
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder) {
        // Starts the only triple on CRUContractParty; the other six columns go on CRUContract.
        migrationBuilder.AddColumn<string>(
                    name: "InformationConfidentialityExclusionAuthority",
                    table: "CRUContractParty",
                    type: "text",
                    nullable: true);

        // The PostgreSQL integer type maps to a nullable int in the model, so rows without a value
        // read back as null rather than 0.
        migrationBuilder.AddColumn<int>(
                    name: "InformationConfidentialityExclusionLegalBasis",
                    table: "CRUContractParty",
                    type: "integer",
                    nullable: true);

        migrationBuilder.AddColumn<string>(
                    name: "InformationConfidentialityExclusionLegalBasisOther",
                    table: "CRUContractParty",
                    type: "text",
                    nullable: true);

        // The Subject triple on CRUContract repeats the party triple's text, integer, text shape.
        migrationBuilder.AddColumn<string>(
                    name: "SubjectConfidentialityExclusionAuthority",
                    table: "CRUContract",
                    type: "text",
                    nullable: true);

        migrationBuilder.AddColumn<int>(
                    name: "SubjectConfidentialityExclusionLegalBasis",
                    table: "CRUContract",
                    type: "integer",
                    nullable: true);

        migrationBuilder.AddColumn<string>(
                    name: "SubjectConfidentialityExclusionLegalBasisOther",
                    table: "CRUContract",
                    type: "text",
                    nullable: true);

        // The SubjectValue triple is a third, separate set on CRUContract and shares no column
        // with the Subject triple.
        migrationBuilder.AddColumn<string>(
                    name: "SubjectValueConfidentialityExclusionAuthority",
                    table: "CRUContract",
                    type: "text",
                    nullable: true);

        migrationBuilder.AddColumn<int>(
                    name: "SubjectValueConfidentialityExclusionLegalBasis",
                    table: "CRUContract",
                    type: "integer",
                    nullable: true);

        migrationBuilder.AddColumn<string>(
                    name: "SubjectValueConfidentialityExclusionLegalBasisOther",
                    table: "CRUContract",
                    type: "text",
                    nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder) {
        // The nine drops mirror Up one for one; since no column depends on another, their order is
        // free, but each drop permanently discards that column's data.
        migrationBuilder.DropColumn(
                    name: "InformationConfidentialityExclusionAuthority",
                    table: "CRUContractParty");

        migrationBuilder.DropColumn(
                    name: "InformationConfidentialityExclusionLegalBasis",
                    table: "CRUContractParty");

        migrationBuilder.DropColumn(
                    name: "InformationConfidentialityExclusionLegalBasisOther",
                    table: "CRUContractParty");

        // From here the drops target CRUContract, undoing the Subject and SubjectValue triples.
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

        // After this last drop both tables are back to their shape before Up.
        migrationBuilder.DropColumn(
                    name: "SubjectValueConfidentialityExclusionLegalBasisOther",
                    table: "CRUContract");
    }
}
