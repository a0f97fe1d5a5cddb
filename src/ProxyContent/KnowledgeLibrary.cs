/*
 * Two value shapes for a library. KnowledgeLibrary is the short header listed per library, with a
 * numeric Id used for source links and a PartitionId. LibraryInfo holds the library's editable
 * details, which are read and written back whole.
 */
using System;

using ProxyContent.Content;

namespace ProxyContent.KnowledgeLibrary
{
    public class KnowledgeLibrary
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public Guid LibraryGuid { get; set; }
        public DateTime CreateDate { get; set; }
        public long CreateUserId { get; set; }
        public string PartitionId { get; set; }
    }

    public class LibraryInfo
    {
        public byte[] Icon { get; set; }
        public bool ReadOnly { get; set; }
        public string LibraryName { get; set; }
        public Guid LibraryId { get; set; }
        public Guid RevisionId { get; set; }
        public string DefaultLanguage { get; set; }
        public string DisplayVersion { get; set; }
        public string DisplayName { get; set; }
        public string PartitionId { get; set; }
        public string EffectivePartitionId { get; set; }
        public CategoryAttribute[] Attributes { get; set; }
    }
}
