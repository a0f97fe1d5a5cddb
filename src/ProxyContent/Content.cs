/*
 * Value-only shapes that the proxy's callers read and write for library content: category domains,
 * categories and their parameters, families and their aspects, and a library's table of contents.
 * Categories, category parameters and their table-of-contents forms each hold an array of their
 * own type, which makes them trees of any depth. The types match the server's records field for
 * field, except for a few renamed members such as Family.FamilyId and the TOCFamily source fields.
 */
using System;

namespace ProxyContent.Content
{
    public class CategoryAttribute
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Domain
    {
        public long Id { get; set; }
        public bool IsVisible { get; set; }
        public string Name { get; set; }
        public long Version { get; set; }
    }

    public class Value
    {
        public string lang { get; set; }
        public string Value1 { get; set; }
    }

    public class Category
    {
        public CategoryAttribute[] Attributes { get; set; }
        public CategoryParameter[] CategoryParameter { get; set; }
        public Value[] DisplayName { get; set; }
        public string DisplayName1 { get; set; }
        public long DisplayNameId { get; set; }
        public string DomainName { get; set; }
        public byte[] Icon { get; set; }
        public long Id { get; set; }
        public string InternalName { get; set; }
        public bool IsDomain { get; set; }
        public DateTime LastModDate { get; set; }
        public bool LastModDateSpecified { get; set; }
        public long Revision { get; set; }
        /// <summary>
        /// Children are full Category objects, nesting to any depth; Program adds Hex bolts only
        /// here, under Bolts, and reads it back the same way.
        /// </summary>
        public Category[] Subcategories { get; set; }
    }

    public class CategoryParameter
    {
        public CategoryAttribute[] Attributes { get; set; }
        public string BaseParamName { get; set; }
        public CategoryParameter[] CategoryParameter1 { get; set; }
        public Value[] DisplayName { get; set; }
        public string DisplayName1 { get; set; }
        public long DisplayNameId { get; set; }
        public string InternalName { get; set; }
        public bool isDefOnly { get; set; }
        public bool isLocalizable { get; set; }
        public bool isModifier { get; set; }
        public bool isOptional { get; set; }
        public bool NoIndex { get; set; }
        public string UnitType { get; set; }
    }

    public class Family
    {
        /// <summary>
        /// The server's record names this member Moniker.
        /// </summary>
        public Guid FamilyId { get; set; }
        public Guid RevisionId { get; set; }
    }

    public class FamilyAspect
    {
        public string AspectName { get; set; }
        public string Format { get; set; }
        /// <summary>
        /// A string, not a number. GetFamilyAspect picks an aspect by name and index together, so
        /// one name may appear under several indexes.
        /// </summary>
        public string Index { get; set; }
    }

    public class TableOfContents
    {
        public TOCCategory[] Categories { get; set; }
        public TOCFamily[] Families { get; set; }
        public TOCLibrary[] Libraries { get; set; }
        public string lang { get; set; }
    }

    public class TOCCategory
    {
        public string DisplayName { get; set; }
        /// <summary>
        /// Refers to families only by internal name; the full entries are in
        /// TableOfContents.Families.
        /// </summary>
        public TOCFamilyRef[] Families { get; set; }
        public bool Hidden { get; set; }
        public bool HiddenSpecified { get; set; }
        public string InternalName { get; set; }
        public string Library { get; set; }
        public string Mnemonic { get; set; }
        public TOCCategoryParameter[] Parameters { get; set; }
        public Guid RevisionId { get; set; }
        public string SpecialAuthoring { get; set; }
        public TOCCategory[] SubCategories { get; set; }
        public DateTime VersionTime { get; set; }
    }

    /// <summary>
    /// FromSource, SourceRevisionId, SourceMoniker and SourceActive describe the family's link to a
    /// source library. Each has a Specified flag beside it, which the server sets to true along
    /// with the value when it makes the link. A Guid, long or bool can't be null, so the flag is
    /// what tells a set value from a default.
    /// </summary>
    public class TOCFamily
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// A long: the numeric KnowledgeLibrary.Id that UpdateDerivedFamilyLink takes, not a
        /// library GUID.
        /// </summary>
        public long FromSource { get; set; }
        public bool FromSourceSpecified { get; set; }
        public int HealthStatus { get; set; }
        public bool HealthStatusSpecified { get; set; }
        public string InternalName { get; set; }
        public DateTime LastModifiedTime { get; set; }
        public string Library { get; set; }
        public string Manufacturer { get; set; }
        public Guid RevisionId { get; set; }
        public Guid SourceRevisionId { get; set; }
        public bool SourceRevisionIdSpecified { get; set; }
        public string StandardsOrg { get; set; }
        public Guid SourceMoniker { get; set; }
        public bool SourceMonikerSpecified { get; set; }
        public bool SourceActive { get; set; }
        public bool SourceActiveSpecified { get; set; }
    }

    public class TOCCategoryParameter
    {
        public bool AppliesToMember { get; set; }
        public bool DefinitionOnly { get; set; }
        public bool DefinitionOnlySpecified { get; set; }
        public string DisplayName { get; set; }
        public bool IndexedSearch { get; set; }
        public string InternalName { get; set; }
        public string Mnemonic { get; set; }
        public bool Optional { get; set; }
        public bool OptionalSpecified { get; set; }
        public bool Repeatable { get; set; }
        public bool RepeatableSpecified { get; set; }
        public TOCCategoryParameter[] SubParameters { get; set; }
        public string UnitType { get; set; }
        public bool UsesDefinition { get; set; }
        public bool UsesDefinitionSpecified { get; set; }
        public bool ValueLocalized { get; set; }
        public bool ValueLocalizedSpecified { get; set; }
        public string ValueType { get; set; }
    }

    public class TOCFamilyRef
    {
        public string InternalName { get; set; }
    }

    public class TOCLibrary
    {
        public string DisplayName { get; set; }
        public string InternalName { get; set; }
        public Guid RevisionId { get; set; }
    }
}
