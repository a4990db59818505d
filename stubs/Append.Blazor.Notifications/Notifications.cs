// Stand-in for the Append.Blazor.Notifications package (not served here). The program imports its
// namespace but calls none of its members, so the namespace is all that stands here.
namespace Append.Blazor.Notifications;

/// <summary>Browser notifications service of the package; the program calls no member of it.</summary>
public interface INotificationService
{
}
