/*
 * Two enums, each numbered implicitly from 0 in listed order.
 */
namespace SQLite
{
    public enum CreateTableResult
    {
        Created,
        Migrated
    }

    public enum NotifyTableChangedAction
    {
        Insert,
        Update,
        Delete
    }
}
