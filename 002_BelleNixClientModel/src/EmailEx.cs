/*
 * Describes one email by its entry and thread identifiers, sender, address lists, date, the folder
 * it came from (inbox or sent) and the owning user id.
 */
using System;
using System.Collections.Generic;

namespace BelleNix.Client.Model
{
    public class EmailEx
    {
        /// <summary>
        /// Starts all three address lists empty so callers can add to them without a null check,
        /// though the public setters can still replace them with null.
        /// </summary>
        public EmailEx()
        {
            this.Recipients = new List<string>();
            this.To = new List<string>();
            this.CC = new List<string>();
        }

        public string EntryId { get; set; }
        public string From { get; set; }
        public List<string> Recipients { get; set; }
        public List<string> To { get; set; }
        public List<string> CC { get; set; }
        public DateTime Date { get; set; }
        public string ThreadId { get; set; }
        public OutlookMailFolderType FolderType { get; set; }

        public int UserId { get; set; }
    }

    public enum OutlookMailFolderType
    {
        Inbox,
        Sent
    }
}
