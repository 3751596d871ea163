/*
 * Adds two numeric system attributes for documents, position number and subposition number. Both
 * use a MultiLineText control and the same ControlOptions JSON, and they are committed together.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
  public class DocumentAttributesPositionNoDataSeeder : IDataSeeder
  {
    public async Task SeedDataAsync(DAOContext context)
    {
      // This one JSON string is assigned to both definitions. Among its settings, MaxCount is 1,
      // DecimalPoint is n0, and MaxLength and MinLength are null.
      string controlOptions = "{\"Content\":null,\"MaxLength\":null,\"MinLength\":null,\"MaxCount\":1,\"Icon\":\"fa fa-text\",\"ItemsSideBySide\":false,\"DecimalPoint\":\"n0\",\"IsUppercase\":false,\"IsLowercase\":false}";

      // Despite its name, this variable holds the DocumentPositionNo definition. The type is
      // written with its namespace because this file has no using for
      // Domain.Entities.CMDB.Attributes; the shortened path resolves through the enclosing
      // Pelbefen namespace.
      var kindOfContractAttributeDefinition = Domain.Entities.CMDB.Attributes.AttributeDefinition.CreateSystem(
           context.DralaDexId,
           Shared.Common.MHModule.DocumentManagement,
           Shared.Common.BusinessObjectType.Document,
           AttributeDataType.Numeric,
           AttributeControlType.MultiLineText,
           SystemAttributeCode.DocumentPositionNo,
           "DocumentPositionNo",
           "Nr pozycji",
           "Position no",
           "Position Nr",
           "Número de posición",
           false,
           true,
           true,
           false);
      kindOfContractAttributeDefinition.ControlOptions = controlOptions;

      // Likewise, this variable holds the DocumentSubPositionNo definition, not a contract kind.
      var rodzajUmowyAttributeDefinition = Domain.Entities.CMDB.Attributes.AttributeDefinition.CreateSystem(
          context.DralaDexId,
          Shared.Common.MHModule.DocumentManagement,
          Shared.Common.BusinessObjectType.Document,
          AttributeDataType.Numeric,
          AttributeControlType.MultiLineText,
          SystemAttributeCode.DocumentSubPositionNo,
          "DocumentSubPositionNo",
          "Nr podpozycji",
          "Subposition no",
          "Unterstellung Nr",
          "Número de subposición",
          false,
          true,
          true,
          false);
      rodzajUmowyAttributeDefinition.ControlOptions = controlOptions;

      await context.AttributeDefinitionDAORepository.AddAsync(kindOfContractAttributeDefinition);
      await context.AttributeDefinitionDAORepository.AddAsync(rodzajUmowyAttributeDefinition);

      await context.CommitAsync();
    }
  }
}
