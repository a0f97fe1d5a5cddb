/*
 * Unit tests for the Conversion mappings between the server web-service types and the client
 * content types, run without any server connection. Each test builds objects by hand, converts
 * them one way or both ways, and asserts on field values, element order, null elements and null
 * inputs. Server and client use different names for the same data, such as EffPartitionId and
 * EffectivePartitionId, or SrcLibrary and FromSource, so the tests pin each pairing.
 */
using System;

using ProxyContent.Content;
using Xunit;

using Server = Autodesk.Connectivity.WebServices;

namespace RCServerProxies.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void LibraryListDropsEmptyNamesAndKeepsOrder()
        {
            // Unnamed libraries sit between named ones, so the test shows they are dropped
            // wherever they appear and that the survivors keep both their input order and their
            // own ids.
            Server.KnowledgeLibrary[] libs =
            {
                new Server.KnowledgeLibrary { Name = "a", Id = 1 },
                new Server.KnowledgeLibrary { Name = "" },
                new Server.KnowledgeLibrary { Name = "b", Id = 2 },
                new Server.KnowledgeLibrary { Name = "" },
                new Server.KnowledgeLibrary { Name = "c", Id = 3 },
            };
            var result = Conversion.ServerToClient(libs);
            Assert.Equal(new[] { "a", "b", "c" }, Array.ConvertAll(result, l => l.Name));
            Assert.Equal(new long[] { 1, 2, 3 }, Array.ConvertAll(result, l => l.Id));
            // An input with only unnamed libraries gives an empty array, but a null input gives
            // null, so callers must handle both.
            Assert.Empty(Conversion.ServerToClient(new[] { new Server.KnowledgeLibrary { Name = "" } }));
            Assert.Null(Conversion.ServerToClient((Server.KnowledgeLibrary[])null));
        }

        [Fact]
        public void LibraryInfoCarriesEffectivePartitionBothWays()
        {
            // The attribute array ends in a null element so the test can show that nulls keep
            // their position instead of being removed.
            var server = new Server.LibraryInfo { PartitionId = "P", EffPartitionId = "E", Attributes = new[] { new Server.CategoryAttribute { Name = "n", Value = "v" }, null } };
            var client = Conversion.ServerToClient(server);
            Assert.Equal("E", client.EffectivePartitionId);
            Assert.Equal("v", client.Attributes[0].Value);
            Assert.Null(client.Attributes[1]);
            // Converting back must restore EffPartitionId from EffectivePartitionId and keep
            // PartitionId unchanged.
            var back = Conversion.ClientToServer(client);
            Assert.Equal("E", back.EffPartitionId);
            Assert.Equal("P", back.PartitionId);
            Assert.Null(Conversion.ServerToClient((Server.LibraryInfo)null));
        }

        [Fact]
        public void CategoryTreeMapsToSameDepthBothWays()
        {
            // Nulls are placed at more than one depth, at the first subcategory and the second
            // parameter, to show they survive a round trip at every level of the tree.
            var client = new Category
            {
                InternalName = "top",
                LastModDateSpecified = true,
                DisplayName = new[] { new Value { lang = "en", Value1 = "Top" } },
                CategoryParameter = new[] { new CategoryParameter { InternalName = "p", CategoryParameter1 = new[] { new CategoryParameter { InternalName = "p1" }, null } } },
                Subcategories = new[] { null, new Category { InternalName = "sub", Subcategories = new[] { new Category { InternalName = "subsub" } } } }
            };
            // Goes client to server and back again, so a mismatch in either direction fails one of
            // the assertions below.
            var back = Conversion.ServerToClient(Conversion.ClientToServer(new[] { client }))[0];
            Assert.Equal("Top", back.DisplayName[0].Value1);
            Assert.True(back.LastModDateSpecified);
            Assert.Equal("p1", back.CategoryParameter[0].CategoryParameter1[0].InternalName);
            Assert.Null(back.CategoryParameter[0].CategoryParameter1[1]);
            Assert.Null(back.Subcategories[0]);
            Assert.Equal("subsub", back.Subcategories[1].Subcategories[0].InternalName);
            // The deepest category never set Subcategories, and the round trip must leave it null
            // rather than producing an empty array.
            Assert.Null(back.Subcategories[1].Subcategories[0].Subcategories);
        }

        [Fact]
        public void TocFamilySourceFieldsArriveWithTheirFlags()
        {
            Guid revision = Guid.NewGuid(), moniker = Guid.NewGuid();
            // SrcActive is true while SrcActiveSpecified is false, which shows each Specified flag
            // is copied as given rather than set from its value.
            var family = Conversion.ServerToClient(new Server.TOCFamily
            {
                SrcLibrary = 7, SrcLibrarySpecified = true,
                SrcRevisionId = revision, SrcRevisionIdSpecified = true,
                SrcMoniker = moniker, SrcMonikerSpecified = true,
                SrcActive = true, SrcActiveSpecified = false
            });
            Assert.Equal(7, family.FromSource);
            Assert.True(family.FromSourceSpecified);
            Assert.Equal(revision, family.SourceRevisionId);
            Assert.True(family.SourceRevisionIdSpecified);
            Assert.Equal(moniker, family.SourceMoniker);
            Assert.True(family.SourceMonikerSpecified);
            Assert.True(family.SourceActive);
            Assert.False(family.SourceActiveSpecified);
            // A null table of contents converts to null.
            Assert.Null(Conversion.ServerToClient((Server.TableOfContents)null));
        }
    }
}
