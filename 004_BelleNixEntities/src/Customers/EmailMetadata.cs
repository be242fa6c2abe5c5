using System;

namespace BelleNix.Entities.Customers
{
    /// <summary>
    /// The metadata of one mail message as the server keeps it. To and CC hold the addresses
    /// separated by ';'.
    /// </summary>
    public class EmailMetadata
    {
        public int Id { get; set; }
        public int? UserId { get; set; }
        public string EmailId { get; set; }
        public string ThreadId { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public DateTimeOffset Date { get; set; }
        public Default.EmailFolderType FolderType { get; set; }
    }
}
