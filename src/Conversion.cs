/*
 * Translates objects between the Vault web service proxy types in
 * Autodesk.Connectivity.WebServices and the client-side ProxyContent types, in both directions.
 * ServerToClient builds client objects from server results, and ClientToServer builds server
 * objects to send. Every single-object method returns null for null input and otherwise builds a
 * new object field by field. Every array method keeps its input's length and order, except the
 * KnowledgeLibrary array overload, which drops unnamed libraries. Nested members such as
 * attributes, display names, parameters and subcategories go through the matching overload, so
 * category trees and tables of contents are rebuilt recursively for GetUtil and SetUtil around
 * each web service request.
 */
using System;

using ProxyContent.Content;
using ProxyContent.KnowledgeLibrary;

namespace RCServerProxies
{
    /// <summary>
    /// Holds only static overloads. The compiler picks one by the argument's type, so the namespace
    /// of the argument decides which class of object comes back.
    /// </summary>
    public class Conversion
    {
        /// <summary>
        /// Copies the six identity fields of one library. A null input gives null, so an optional
        /// server result can be passed straight through.
        /// </summary>
        public static KnowledgeLibrary ServerToClient(Autodesk.Connectivity.WebServices.KnowledgeLibrary lib)
        {
            if (lib == null) return null;
            KnowledgeLibrary new_lib = new KnowledgeLibrary();
            new_lib.Id = lib.Id;
            new_lib.Name = lib.Name;
            new_lib.LibraryGuid = lib.LibraryGuid;
            new_lib.CreateDate = lib.CreateDate;
            new_lib.CreateUserId = lib.CreateUserId;
            new_lib.PartitionId = lib.PartitionId;
            return new_lib;
        }

        /// <summary>
        /// Returns only the libraries whose Name is non-empty, in their original order. Every
        /// element and its Name must be non-null, because Name.Length is read in both passes.
        /// Example: names "A", "", "B" give validCount 2, a two-slot array, and j filling slots 0
        /// and 1 with A and B. An empty or all-unnamed input yields an empty array, not null.
        /// </summary>
        public static KnowledgeLibrary[] ServerToClient(Autodesk.Connectivity.WebServices.KnowledgeLibrary[] libs)
        {
            if (libs == null) return null;
            int len = libs.Length;
            int validCount = 0;
            // The first pass only counts, so the result array can be sized exactly before any
            // element is converted.
            foreach (Autodesk.Connectivity.WebServices.KnowledgeLibrary l in libs)
                if (l.Name.Length > 0) validCount++;
            KnowledgeLibrary[] new_libs = new KnowledgeLibrary[validCount];
            // i walks the input and j the output. j advances only when an entry is kept, so it
            // never exceeds validCount. The validCount > 0 test ends the loop at once when nothing
            // is kept.
            for (int i = 0, j = 0; i < len && validCount > 0; i++)
            {
                if (libs[i].Name.Length > 0)
                {
                    new_libs[j] = ServerToClient(libs[i]);
                    j++;
                }
            }

            return new_libs;
        }

        public static LibraryInfo ServerToClient(Autodesk.Connectivity.WebServices.LibraryInfo li)
        {
            if (li == null) return null;
            // The server's EffPartitionId becomes EffectivePartitionId. Attributes goes through
            // the array overload, so a null attribute list stays null rather than becoming empty.
            return new LibraryInfo()
            {
                Icon = li.Icon,
                ReadOnly = li.ReadOnly,
                LibraryName = li.LibraryName,
                LibraryId = li.LibraryId,
                RevisionId = li.RevisionId,
                DefaultLanguage = li.DefaultLanguage,
                DisplayVersion = li.DisplayVersion,
                DisplayName = li.DisplayName,
                PartitionId = li.PartitionId,
                EffectivePartitionId = li.EffPartitionId,
                Attributes = ServerToClient(li.Attributes),
            };
        }

        /// <summary>
        /// Keeps one slot per input element. A null element becomes a null slot because the element
        /// overload returns null.
        /// </summary>
        public static CategoryAttribute[] ServerToClient(Autodesk.Connectivity.WebServices.CategoryAttribute[] atrs)
        {
            if (atrs == null) return null;
            int len = atrs.Length;
            CategoryAttribute[] new_atrs = new CategoryAttribute[len];
            for (int i = 0; i < len; i++)
            {
                new_atrs[i] = ServerToClient(atrs[i]);
            }
            return new_atrs;
        }

        /// <summary>
        /// Only Name and Value exist to copy. The client-to-server overload below is its exact
        /// inverse, so an attribute survives a round trip unchanged in content.
        /// </summary>
        public static CategoryAttribute ServerToClient(Autodesk.Connectivity.WebServices.CategoryAttribute atr)
        {
            if (atr == null) return null;
            return new CategoryAttribute()
            {
                Name = atr.Name,
                Value = atr.Value
            };
        }

        /// <summary>
        /// Mirror of the server-to-client attribute array conversion, used when a LibraryInfo,
        /// Category or CategoryParameter is sent back to the server.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.CategoryAttribute[] ClientToServer(CategoryAttribute[] atrs)
        {
            if (atrs == null) return null;
            int len = atrs.Length;
            Autodesk.Connectivity.WebServices.CategoryAttribute[] new_atrs = new Autodesk.Connectivity.WebServices.CategoryAttribute[len];
            for (int i = 0; i < len; i++)
            {
                new_atrs[i] = ClientToServer(atrs[i]);
            }
            return new_atrs;
        }

        public static Autodesk.Connectivity.WebServices.CategoryAttribute ClientToServer(CategoryAttribute atr)
        {
            if (atr == null) return null;
            return new Autodesk.Connectivity.WebServices.CategoryAttribute()
            {
                Name = atr.Name,
                Value = atr.Value
            };
        }

        #region UpdateLibrary

        public static Autodesk.Connectivity.WebServices.LibraryInfo ClientToServer(LibraryInfo li)
        {
            if (li == null) return null;
            // Inverse of the LibraryInfo conversion above: EffectivePartitionId goes back into
            // EffPartitionId. SetUtil.UpdateLibraryInfo sends this object and then sends
            // EffectivePartitionId again through a separate call.
            return new Autodesk.Connectivity.WebServices.LibraryInfo()
            {
                Icon = li.Icon,
                ReadOnly = li.ReadOnly,
                LibraryName = li.LibraryName,
                LibraryId = li.LibraryId,
                RevisionId = li.RevisionId,
                DefaultLanguage = li.DefaultLanguage,
                DisplayVersion = li.DisplayVersion,
                DisplayName = li.DisplayName,
                PartitionId = li.PartitionId,
                EffPartitionId = li.EffectivePartitionId,
                Attributes = ClientToServer(li.Attributes),
            };
        }
        #endregion

        #region AddLibrary

        /// <summary>
        /// One client Domain per server Domain, same order; null slots stay null.
        /// </summary>
        public static Domain[] ServerToClient(Autodesk.Connectivity.WebServices.Domain[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Domain[] result = new Domain[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static Domain ServerToClient(Autodesk.Connectivity.WebServices.Domain obj)
        {
            if (obj == null)
                return null;
            // Only Id, IsVisible, Name and Version are copied. SetUtil.AddCategoryDomain sends
            // Name and the negation of IsVisible directly instead of converting a Domain back.
            return new Domain()
            {
                Id = obj.Id,
                IsVisible = obj.IsVisible,
                Name = obj.Name,
                Version = obj.Version
            };
        }

        /// <summary>
        /// Used by SetUtil.AddCategories to send a whole list of category trees in one call.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.Category[] ClientToServer(Category[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Autodesk.Connectivity.WebServices.Category[] result = new Autodesk.Connectivity.WebServices.Category[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ClientToServer(objs[i]);
            }
            return result;
        }

        public static Autodesk.Connectivity.WebServices.Category ClientToServer(Category obj)
        {
            if (obj == null)
                return null;
            // Rebuilds a whole category tree: Subcategories calls the array overload, which calls
            // this method again for each child, so the tree's depth sets the recursion depth.
            // DisplayName is a Value array of lang-tagged texts, while DisplayName1 and
            // DisplayNameId are copied as they are. LastModDateSpecified travels with LastModDate,
            // so whether the date was present is kept.
            return new Autodesk.Connectivity.WebServices.Category()
            {
                Attributes = ClientToServer(obj.Attributes),
                CategoryParameter = ClientToServer(obj.CategoryParameter),
                DisplayName = ClientToServer(obj.DisplayName),
                DisplayName1 = obj.DisplayName1,
                DisplayNameId = obj.DisplayNameId,
                DomainName = obj.DomainName,
                Icon = obj.Icon,
                Id = obj.Id,
                InternalName = obj.InternalName,
                IsDomain = obj.IsDomain,
                LastModDate = obj.LastModDate,
                LastModDateSpecified = obj.LastModDateSpecified,
                Revision = obj.Revision,
                Subcategories = ClientToServer(obj.Subcategories)
            };
        }

        /// <summary>
        /// Called for each category's CategoryParameter list; null slots stay null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.CategoryParameter[] ClientToServer(CategoryParameter[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Autodesk.Connectivity.WebServices.CategoryParameter[] result = new Autodesk.Connectivity.WebServices.CategoryParameter[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ClientToServer(objs[i]);
            }
            return result;
        }

        /// <summary>
        /// Converts lang-tagged display-name entries; an empty array stays empty and null stays
        /// null.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.Value[] ClientToServer(Value[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Autodesk.Connectivity.WebServices.Value[] result = new Autodesk.Connectivity.WebServices.Value[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ClientToServer(objs[i]);
            }
            return result;
        }

        public static Autodesk.Connectivity.WebServices.Value ClientToServer(Value obj)
        {
            if (obj == null)
                return null;
            // Each Value pairs a lang with Value1, and only those two fields exist to copy.
            return new Autodesk.Connectivity.WebServices.Value()
            {
                lang = obj.lang,
                Value1 = obj.Value1
            };
        }

        public static Autodesk.Connectivity.WebServices.CategoryParameter ClientToServer(CategoryParameter obj)
        {
            if (obj == null)
                return null;
            // CategoryParameter1 goes back through the matching CategoryParameter overload, so
            // nested parameters are converted recursively. Attributes and DisplayName use the
            // attribute and Value array overloads. The is-flags, NoIndex and UnitType are plain
            // copies.
            return new Autodesk.Connectivity.WebServices.CategoryParameter()
            {
                Attributes = ClientToServer(obj.Attributes),
                BaseParamName = obj.BaseParamName,
                CategoryParameter1 = ClientToServer(obj.CategoryParameter1),
                DisplayName = ClientToServer(obj.DisplayName),
                DisplayName1 = obj.DisplayName1,
                DisplayNameId = obj.DisplayNameId,
                InternalName = obj.InternalName,
                isDefOnly = obj.isDefOnly,
                isLocalizable = obj.isLocalizable,
                isModifier = obj.isModifier,
                isOptional = obj.isOptional,
                NoIndex = obj.NoIndex,
                UnitType = obj.UnitType
            };
        }

        /// <summary>
        /// Used on the result of GetUtil.GetCategories. Each element is converted with its full
        /// subtree.
        /// </summary>
        public static Category[] ServerToClient(Autodesk.Connectivity.WebServices.Category[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Category[] result = new Category[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static Category ServerToClient(Autodesk.Connectivity.WebServices.Category obj)
        {
            if (obj == null)
                return null;
            // Mirror of the client-to-server Category conversion, with the same recursion through
            // Subcategories and the same pairing of LastModDate with LastModDateSpecified.
            return new Category()
            {
                Attributes = ServerToClient(obj.Attributes),
                CategoryParameter = ServerToClient(obj.CategoryParameter),
                DisplayName = ServerToClient(obj.DisplayName),
                DisplayName1 = obj.DisplayName1,
                DisplayNameId = obj.DisplayNameId,
                DomainName = obj.DomainName,
                Icon = obj.Icon,
                Id = obj.Id,
                InternalName = obj.InternalName,
                IsDomain = obj.IsDomain,
                LastModDate = obj.LastModDate,
                LastModDateSpecified = obj.LastModDateSpecified,
                Revision = obj.Revision,
                Subcategories = ServerToClient(obj.Subcategories)
            };
        }

        /// <summary>
        /// One client parameter per server parameter, same order.
        /// </summary>
        public static CategoryParameter[] ServerToClient(Autodesk.Connectivity.WebServices.CategoryParameter[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            CategoryParameter[] result = new CategoryParameter[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        /// <summary>
        /// Converts lang-tagged display names coming back from the server.
        /// </summary>
        public static Value[] ServerToClient(Autodesk.Connectivity.WebServices.Value[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Value[] result = new Value[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static Value ServerToClient(Autodesk.Connectivity.WebServices.Value obj)
        {
            if (obj == null)
                return null;
            return new Value()
            {
                lang = obj.lang,
                Value1 = obj.Value1
            };
        }

        public static CategoryParameter ServerToClient(Autodesk.Connectivity.WebServices.CategoryParameter obj)
        {
            if (obj == null)
                return null;
            // Inverse of the client-to-server parameter conversion. CategoryParameter1 recurses
            // the same way, so parameter trees of any depth come back complete.
            return new CategoryParameter()
            {
                Attributes = ServerToClient(obj.Attributes),
                BaseParamName = obj.BaseParamName,
                CategoryParameter1 = ServerToClient(obj.CategoryParameter1),
                DisplayName = ServerToClient(obj.DisplayName),
                DisplayName1 = obj.DisplayName1,
                DisplayNameId = obj.DisplayNameId,
                InternalName = obj.InternalName,
                isDefOnly = obj.isDefOnly,
                isLocalizable = obj.isLocalizable,
                isModifier = obj.isModifier,
                isOptional = obj.isOptional,
                NoIndex = obj.NoIndex,
                UnitType = obj.UnitType
            };
        }

        /// <summary>
        /// Used by SetUtil.AddFamily. The index of each converted header matches its input index.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.FamilyAspect[] ClientToServer(FamilyAspect[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            Autodesk.Connectivity.WebServices.FamilyAspect[] result = new Autodesk.Connectivity.WebServices.FamilyAspect[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ClientToServer(objs[i]);
            }
            return result;
        }

        public static Autodesk.Connectivity.WebServices.FamilyAspect ClientToServer(FamilyAspect obj)
        {
            if (obj == null)
                return null;
            // Only AspectName, Format and Index are carried. The aspect data itself travels
            // separately as byte arrays in GetUtil and SetUtil.
            return new Autodesk.Connectivity.WebServices.FamilyAspect()
            {
                AspectName = obj.AspectName,
                Format = obj.Format,
                Index = obj.Index
            };
        }

        public static Family ServerToClient(Autodesk.Connectivity.WebServices.Family obj)
        {
            if (obj == null)
                return null;
            // The server's Moniker becomes FamilyId. GetUtil.GetFamilyByGuid looks a family up by
            // that same Guid through GetFamilyByMoniker. Only FamilyId and RevisionId are kept.
            return new Family()
            {
                FamilyId = obj.Moniker,
                RevisionId = obj.RevisionId
            };
        }

        /// <summary>
        /// Converts the aspect headers returned with GetUtil.GetAllFamilyAspects, keeping their
        /// order.
        /// </summary>
        public static FamilyAspect[] ServerToClient(Autodesk.Connectivity.WebServices.FamilyAspect[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            FamilyAspect[] result = new FamilyAspect[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static FamilyAspect ServerToClient(Autodesk.Connectivity.WebServices.FamilyAspect obj)
        {
            if (obj == null)
                return null;
            // Same three fields as the client-to-server direction, so a header keeps its contents
            // through a round trip.
            return new FamilyAspect()
            {
                AspectName = obj.AspectName,
                Format = obj.Format,
                Index = obj.Index
            };
        }

        public static TableOfContents ServerToClient(Autodesk.Connectivity.WebServices.TableOfContents obj)
        {
            if (obj == null)
                return null;
            // Converts the three top-level lists and copies lang. Each property goes to the
            // overload for its server element type, so categories, families and libraries are each
            // rebuilt through their own converter.
            return new TableOfContents()
            {
                Categories = ServerToClient(obj.Categories),
                Families = ServerToClient(obj.Families),
                Libraries = ServerToClient(obj.Libraries),
                lang = obj.lang
            };
        }

        /// <summary>
        /// Entry point for both the top-level category list and every SubCategories list below it.
        /// </summary>
        public static TOCCategory[] ServerToClient(Autodesk.Connectivity.WebServices.TOCCategory[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            TOCCategory[] result = new TOCCategory[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static TOCCategory ServerToClient(Autodesk.Connectivity.WebServices.TOCCategory obj)
        {
            if (obj == null)
                return null;
            // Families, Parameters and SubCategories each go through their own array overload.
            // SubCategories comes back into this method, so the whole category tree is rebuilt.
            // Hidden keeps its HiddenSpecified flag.
            return new TOCCategory()
            {
                DisplayName = obj.DisplayName,
                Families = ServerToClient(obj.Families),
                Hidden = obj.Hidden,
                HiddenSpecified = obj.HiddenSpecified,
                InternalName = obj.InternalName,
                Library = obj.Library,
                Mnemonic = obj.Mnemonic,
                Parameters = ServerToClient(obj.Parameters),
                RevisionId = obj.RevisionId,
                SpecialAuthoring = obj.SpecialAuthoring,
                SubCategories = ServerToClient(obj.SubCategories),
                VersionTime = obj.VersionTime
            };
        }

        /// <summary>
        /// Length and order of the family list are kept; null slots stay null.
        /// </summary>
        public static TOCFamily[] ServerToClient(Autodesk.Connectivity.WebServices.TOCFamily[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            TOCFamily[] result = new TOCFamily[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static TOCFamily ServerToClient(Autodesk.Connectivity.WebServices.TOCFamily obj)
        {
            if (obj == null)
                return null;
            // Server names with the Src prefix map to Source names on the client, and SrcLibrary
            // maps to FromSource. Each Specified flag is copied with its value, so an optional
            // field absent on the server stays marked absent.
            return new TOCFamily()
            {
                Description = obj.Description,
                DisplayName = obj.DisplayName,
                FromSource = obj.SrcLibrary,
                FromSourceSpecified = obj.SrcLibrarySpecified,
                HealthStatus = obj.HealthStatus,
                HealthStatusSpecified = obj.HealthStatusSpecified,
                InternalName = obj.InternalName,
                LastModifiedTime = obj.LastModifiedTime,
                Library = obj.Library,
                Manufacturer = obj.Manufacturer,
                RevisionId = obj.RevisionId,
                SourceRevisionId = obj.SrcRevisionId,
                SourceRevisionIdSpecified = obj.SrcRevisionIdSpecified,
                StandardsOrg = obj.StandardsOrg,
                SourceMoniker = obj.SrcMoniker,
                SourceMonikerSpecified = obj.SrcMonikerSpecified,
                SourceActive = obj.SrcActive,
                SourceActiveSpecified = obj.SrcActiveSpecified,
            };
        }

        /// <summary>
        /// Used both for a category's Parameters and for the SubParameters of each parameter.
        /// </summary>
        public static TOCCategoryParameter[] ServerToClient(Autodesk.Connectivity.WebServices.TOCCategoryParameter[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            TOCCategoryParameter[] result = new TOCCategoryParameter[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static TOCCategoryParameter ServerToClient(Autodesk.Connectivity.WebServices.TOCCategoryParameter obj)
        {
            if (obj == null)
                return null;
            // SubParameters recurses through the array overload. Each optional value keeps its
            // Specified partner, so DefinitionOnly, Optional, Repeatable, UsesDefinition and
            // ValueLocalized keep their presence state.
            return new TOCCategoryParameter()
            {
                AppliesToMember = obj.AppliesToMember,
                DefinitionOnly = obj.DefinitionOnly,
                DefinitionOnlySpecified = obj.DefinitionOnlySpecified,
                DisplayName = obj.DisplayName,
                IndexedSearch = obj.IndexedSearch,
                InternalName = obj.InternalName,
                Mnemonic = obj.Mnemonic,
                Optional = obj.Optional,
                OptionalSpecified = obj.OptionalSpecified,
                Repeatable = obj.Repeatable,
                RepeatableSpecified = obj.RepeatableSpecified,
                SubParameters = ServerToClient(obj.SubParameters),
                UnitType = obj.UnitType,
                UsesDefinition = obj.UsesDefinition,
                UsesDefinitionSpecified = obj.UsesDefinitionSpecified,
                ValueLocalized = obj.ValueLocalized,
                ValueLocalizedSpecified = obj.ValueLocalizedSpecified,
                ValueType = obj.ValueType
            };
        }

        public static TOCFamilyRef[] ServerToClient(Autodesk.Connectivity.WebServices.TOCFamilyRef[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            TOCFamilyRef[] result = new TOCFamilyRef[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static TOCFamilyRef ServerToClient(Autodesk.Connectivity.WebServices.TOCFamilyRef obj)
        {
            if (obj == null)
                return null;
            // Only InternalName is copied.
            return new TOCFamilyRef()
            {
                InternalName = obj.InternalName
            };
        }

        public static TOCLibrary[] ServerToClient(Autodesk.Connectivity.WebServices.TOCLibrary[] objs)
        {
            if (objs == null)
                return null;
            int len = objs.Length;
            TOCLibrary[] result = new TOCLibrary[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ServerToClient(objs[i]);
            }
            return result;
        }

        public static TOCLibrary ServerToClient(Autodesk.Connectivity.WebServices.TOCLibrary obj)
        {
            if (obj == null)
                return null;
            // Only DisplayName, InternalName and RevisionId are copied.
            return new TOCLibrary()
            {
                DisplayName = obj.DisplayName,
                InternalName = obj.InternalName,
                RevisionId = obj.RevisionId
            };
        }

        #endregion

    }
}
