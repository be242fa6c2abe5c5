/*
 * Tells which mail folder a record belongs to: inbox or sent.
 */
namespace Default
{
    public enum EmailFolderType
    {
        Inbox = 0,
        Sent = 1
    }
}
