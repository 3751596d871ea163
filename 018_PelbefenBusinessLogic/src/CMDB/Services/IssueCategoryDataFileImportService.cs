/*
 * Imports issue categories from a delimited data file into the issue category repository by
 * supplying the category-specific steps of the inherited DataFileImportService flow. InitObjects
 * loads every existing category with its translations and every issue type into in-memory lists.
 * GetDestinationAttributes offers the fixed set of columns a source file can be mapped to, and
 * MapValue writes each mapped cell onto a new or existing IssueCategory. SaveNewObject and
 * SaveUpdateObject rebuild the translated full path name before persisting. The issueCategories
 * list is shared state: parent lookup by path and full path generation both read it, and
 * SaveNewObject appends to it, so rows saved earlier can act as parents for rows saved later.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.CMDB.Services;

public class IssueCategoryDataFileImportService : DataFileImportService
{
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;
    /// <summary>
    /// Cache of categories with translations, filled by InitObjects and extended by SaveNewObject;
    /// all parent and path lookups in this class search it rather than the database.
    /// </summary>
    protected List<IssueCategory> issueCategories { get; set; }

    /// <summary>
    /// Issue types with their names, searched by GetIssueTypeId to turn a cell's text into an issue
    /// type id.
    /// </summary>
    protected List<IssueType> issueTypes { get; set; }

    public IssueCategoryDataFileImportService(DAOContext context, IStringLocalizer<SharedResource> sharedLocalizer,
        ILogger<DataFileImportService> logger, IServiceScopeFactory scopeFactory) : base(context, logger, scopeFactory)
    {
        this.sharedLocalizer = sharedLocalizer;
    }

    protected override async Task<bool> InitObjects()
    {
        issueCategories = (await context.IssueCategoryRepository.GetAllWithTranslatesAsync()).Data;
        issueTypes = (await context.IssueTypeRepository.GetAllWithNamesAsync()).Data;

        // Existing categories are also placed in the inherited models list, next to the cache
        // above.
        issueCategories.ForEach(x => { models.Add(x); });

        return true;
    }

    protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
    {
        // The ids are constant literals, so every call returns attributes with the same
        // identifiers. MapValue dispatches on the Name of each attribute. The "Issue type" entry
        // is the only one coded SystemAttributeCode.IssueType, which makes MapValue convert its
        // text to an issue type id.
        var attributes = new List<AttributeDefinition>()
        {
            new AttributeDefinition()
            {
                Id = new Guid("173522ec-fc56-4192-8227-5c6576db7423"),
                Name = "FullPathName.Entries.Text",
                Label = Translation.Create($"Category name - full path", $"Category name - full path",
                    sharedLocalizer["Category name - full path"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("634ac364-3efb-4598-91fd-60aa6b0dc959"),
                Name = "IssueCategoryNameEN",
                Label = Translation.Create($"[EN] Name", $"[EN] Name",
                    sharedLocalizer["[EN] Name"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("d66e0233-da13-4eab-8f1e-86b09a067583"),
                Name = "IssueCategoryNamePL",
                Label = Translation.Create($"[PL] Name", $"[PL] Name",
                    sharedLocalizer["[PL] Name"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("499d8eef-516f-46ba-ae98-fc1eb46a5e1d"),
                Name = "IssueCategoryNameDE",
                Label = Translation.Create($"[DE] Name", $"[DE] Name",
                    sharedLocalizer["[DE] Name"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("7a5ed4cb-9c1e-4fc7-8cb1-367102a37d23"),
                Name = "IssueType",
                Label = Translation.Create($"Issue type", $"Issue type",
                    sharedLocalizer["Issue type"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueType
            },
            new AttributeDefinition()
            {
                Id = new Guid("1c78e1e5-43e4-4799-9904-f0c5946dd6c3"),
                Name = "Position",
                Label = Translation.Create($"Position", $"Position",
                    sharedLocalizer["Position"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("323a52ae-a767-4a1d-bf4a-5f9e022b4763"),
                Name = "DescriptionEN",
                Label = Translation.Create($"[EN] Description", $"[EN] Description",
                    sharedLocalizer["[EN] Description"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("711423fe-6c85-4b6f-9d0b-b236a2e4b97d"),
                Name = "DescriptionPL",
                Label = Translation.Create($"[PL] Description", $"[PL] Description",
                    sharedLocalizer["[PL] Description"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("6db46a24-67b3-4e38-b5df-ebf1dd0883f6"),
                Name = "DescriptionDE",
                Label = Translation.Create($"[DE] Description", $"[DE] Description",
                    sharedLocalizer["[DE] Description"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },
            new AttributeDefinition()
            {
                Id = new Guid("b71d0e36-f1ac-4ad5-b840-92ba494af3c8"),
                Name = "IssueCategoryIcon",
                Label = Translation.Create($"Icon", $"Icon",
                    sharedLocalizer["Icon"].Value),
                SystemAttributeCode = SystemAttributeCode.IssueCategory
            },


        };
        return attributes;
    }

    protected override async Task<BaseModel> GetNewObject(string[] sourceObject,
        List<DataSourceAttributePair> mappings)
    {
        var newObject = new IssueCategory();
        // The id is assigned before mapping, so the object already has an identity while its
        // fields are filled.
        newObject.Id = Guid.NewGuid();

        // A failed mapping yields null instead of a partly filled category.
        if (!await MapFields(sourceObject, newObject, mappings))
        {
            return null;
        }

        return newObject;
    }

    #region Translates

    private void SetTranslateText(Translation transl,
        LanguageCode langCode, string text)
    {
        // Only the first entry with the language code is updated; if there is none, a new entry is
        // appended.
        TranslationEntryDO entryObj = transl.Entries.Where(x => x.LanguageCode == langCode).FirstOrDefault();

        if (entryObj != null)
        {
            entryObj.Text = text;
        }
        else
        {
            transl.Entries.Add(new TranslationEntryDO(text, langCode));
        }
    }

    #endregion

    private void GenerateFullPathIssueCategory(IssueCategory issueCategory)
    {
        // Each language entry of the name gets its own path, built from ancestor names in that
        // same language.
        for (int indTrans = 0; indTrans < issueCategory.Name.Entries.Count; indTrans++)
        {
            Guid? actCategoryId = issueCategory.ParentId;
            string fullPathName = issueCategory.Name.Entries[indTrans].Text;
            LanguageCode lCode = issueCategory.Name.Entries[indTrans].LanguageCode;

            while (actCategoryId != null)
            {
                // An ancestor missing from the cache ends the walk, so the path then starts at the
                // highest ancestor that was found.
                IssueCategory actParent =
                    issueCategories.Where(x => x.Id == actCategoryId).FirstOrDefault();

                if (actParent != null)
                {
                    // Prepends the ancestor name with " \ ". For example, "Printer" under root
                    // "Hardware" gives "Hardware \ Printer". If the ancestor has no entry in this
                    // language, FirstOrDefault yields null, and concatenating null adds nothing,
                    // giving " \ Printer".
                    fullPathName =
                        actParent.Name.Entries.Where(x => x.LanguageCode == lCode).Select(x => x.Text)
                            .FirstOrDefault() +
                        " \\ " + fullPathName;

                    actCategoryId = actParent.ParentId;
                }
                else
                {
                    actCategoryId = null;
                }
            }

            // The first language processed creates FullPathName, passing its path for every value
            // argument of Translation.Create. Later languages write their own entry through
            // SetTranslateText.
            if (issueCategory.FullPathName == null)
            {
                issueCategory.FullPathName = Translation.Create("IssueCategoryFullPathName", fullPathName, fullPathName,
                    fullPathName);
            }
            else
            {
                SetTranslateText(issueCategory.FullPathName, lCode, fullPathName);
            }
        }
    }

    private IssueCategory GetParentCategoryIssueByFullPath(string strPath)
    {
        IssueCategory parent = null;
        // Example: "Hardware \ Printers \ Laser" splits into three parts. The last part names the
        // imported category itself, so only "Hardware" and "Printers" are looked up. With one part
        // or none, null is returned, meaning no parent.
        List<string> paths = strPath.Split(" \\ ", StringSplitOptions.RemoveEmptyEntries).ToList();

        if (paths.Count > 1)
        {
            // The first segment must match a root category (ParentId null) by its name text in any
            // language.
            parent = issueCategories.Where(x =>
                    x.Name.Entries.Any(e => e.Text == paths[0]) && x.ParentId == null)
                .FirstOrDefault();

            if (parent != null)
            {
                // Each middle segment must be a child of the category matched just before it. The
                // first miss returns null for the whole path.
                for (int indPath = 1; indPath < paths.Count - 1; indPath++)
                {
                    parent = issueCategories.Where(x =>
                            x.Name.Entries.Any(e => e.Text == paths[indPath]) &&
                            x.ParentId == parent.Id)
                        .FirstOrDefault();

                    if (parent == null)
                    {
                        return null;
                    }
                }
            }
        }

        return parent;
    }

    protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute,
        BaseModel destinationObject,
        object propertyValue)
    {
        // A null cell becomes an empty string; surrounding whitespace is removed before any
        // comparison or assignment.
        var strValueSource = (propertyValue?.ToString() ?? "").Trim();

        if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.IssueType)
        {
            // The value becomes the matching issue type's Guid, or null when no issue type name
            // matches.
            propertyValue = GetIssueTypeId(strValueSource);
        }
        else
        {
            propertyValue = strValueSource;
        }

        if ((destinationAttribute.Name == "FullPathName.Entries.Text"))
        {
            // ParentId changes only when the whole path resolves; otherwise the category keeps its
            // current ParentId.
            IssueCategory parent = GetParentCategoryIssueByFullPath(strValueSource);
            if (parent != null)
            {
                ((destinationObject as IssueCategory) as TreeStructure<IssueCategory>).ParentId = (Guid)parent.Id;
            }
        }
        else if ((destinationAttribute.Name == "IssueCategoryNameEN"))
        {
            // Whichever name column is mapped first creates Name, passing the same text for every
            // value argument of Translation.Create. Each later name column overwrites or adds only
            // its own language entry.
            if ((destinationObject as IssueCategory).Name == null)
            {
                (destinationObject as IssueCategory).Name =
                    Translation.Create("IssueCategoryName", strValueSource, strValueSource, strValueSource);
            }
            else
            {
                SetTranslateText((destinationObject as IssueCategory).Name, LanguageCode.EN_US, strValueSource);
            }
        }
        else if ((destinationAttribute.Name == "IssueCategoryNamePL"))
        {
            if ((destinationObject as IssueCategory).Name == null)
            {
                (destinationObject as IssueCategory).Name =
                    Translation.Create("IssueCategoryName", strValueSource, strValueSource, strValueSource);
            }
            else
            {
                SetTranslateText((destinationObject as IssueCategory).Name, LanguageCode.PL_PL, strValueSource);
            }
        }
        else if ((destinationAttribute.Name == "IssueCategoryNameDE"))
        {
            if ((destinationObject as IssueCategory).Name == null)
            {
                (destinationObject as IssueCategory).Name =
                    Translation.Create("IssueCategoryName", strValueSource, strValueSource, strValueSource);
            }
            else
            {
                SetTranslateText((destinationObject as IssueCategory).Name, LanguageCode.DE_DE, strValueSource);
            }
        }
        else if ((destinationAttribute.Name == "DescriptionEN"))
        {
            // Descriptions follow the same pattern as names: the first description column creates
            // the translation, and later ones set their own language.
            if ((destinationObject as IssueCategory).Description == null)
            {
                (destinationObject as IssueCategory).Description =
                    Translation.Create("IssueCategoryDescription", strValueSource, strValueSource, strValueSource);
            }
            else
            {
                SetTranslateText((destinationObject as IssueCategory).Description, LanguageCode.EN_US, strValueSource);
            }
        }
        else if ((destinationAttribute.Name == "DescriptionPL"))
        {
            if ((destinationObject as IssueCategory).Description == null)
            {
                (destinationObject as IssueCategory).Description =
                    Translation.Create("IssueCategoryDescription", strValueSource, strValueSource, strValueSource);
            }
            else
            {
                SetTranslateText((destinationObject as IssueCategory).Description, LanguageCode.PL_PL, strValueSource);
            }
        }
        else if ((destinationAttribute.Name == "DescriptionDE"))
        {
            if ((destinationObject as IssueCategory).Description == null)
            {
                (destinationObject as IssueCategory).Description =
                    Translation.Create("IssueCategoryDescription", strValueSource, strValueSource, strValueSource);
            }
            else
            {
                SetTranslateText((destinationObject as IssueCategory).Description, LanguageCode.DE_DE, strValueSource);
            }
        }
        else if ((destinationAttribute.Name == "Position"))
        {
            // A value that is not an integer leaves OrderIndex unchanged, without failing the row.
            if (int.TryParse(strValueSource, out var position))
            {
                (destinationObject as IssueCategory).OrderIndex = position;
            }
        }
        else if ((destinationAttribute.Name == "IssueType"))
        {
            // An unresolved issue type is null here, so IssueTypeId keeps its previous value.
            if (propertyValue is Guid issueTypeId)
            {
                (destinationObject as IssueCategory).IssueTypeId = issueTypeId;
            }
        }
        else if ((destinationAttribute.Name == "IssueCategoryIcon"))
        {
            (destinationObject as IssueCategory).Icon = strValueSource;
        }
        else
        {
            //check unique values
            if (destinationAttribute.Unique)
            {
                // For any attribute name not handled above, a unique attribute whose value fails
                // CheckUniqAttribute stops the mapping with false. Otherwise the value is set on
                // the property named by the attribute.
                if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
                {
                    return false;
                }
            }

            TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
        }

        return true;
    }

    #region EnumHandle

    private object GetIssueTypeId(string propertyValue)
    {
        object result = null;

        try
        {
            // Returns the id of the first issue type whose name matches the text exactly in any
            // language; comparison is case-sensitive.
            result = issueTypes
                .Where(
                    x => x.Name.Entries.Any(t => t.Text == propertyValue))
                .FirstOrDefault()?.Id;
        }
        catch (Exception ex)
        {
            // Any exception is logged and the result stays null, so the caller treats it as an
            // unmatched issue type.
            logger.LogError("GetCITypeId " + ex.ToString(), ex);
        }

        return result;
    }

    #endregion

    protected override async Task<bool> SaveNewObject(BaseModel model)
    {
        var newIC = (model as IssueCategory);
        // The full path is built before AddAsync so the stored record includes it. The category is
        // then added to the cache, so later rows can resolve it as a parent and include it in
        // their paths.
        GenerateFullPathIssueCategory(newIC);

        await context.IssueCategoryRepository.AddAsync(newIC);
        issueCategories.Add(newIC);

        return true;
    }

    protected override async Task<bool> SaveUpdateObject(BaseModel model)
    {
        var editIC = (model as IssueCategory);
        // The path is rebuilt on every update because the mapped names or parent may have changed.
        // Descendants' stored paths are not rebuilt here.
        GenerateFullPathIssueCategory(editIC);

        //save update changes
        await context.IssueCategoryRepository.EditAsync(editIC);

        return true;
    }

    protected override async Task<bool> CheckLicense(int numberOfNewItems)
    {
        // Any number of new items is accepted.
        return true;
    }
}
