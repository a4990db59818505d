/*
 * A column component that carries an announcement's content as a string.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Announcements
{
    public class AnnouncementCard : ColumnComponent
    {
        public string Content { get; set; } = null!;
    }
}
