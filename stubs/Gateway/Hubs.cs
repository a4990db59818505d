// Stand-in for the backend's content update hub: accepts the program's subscriptions (one method per entity name); it pushes nothing yet.
using Microsoft.AspNetCore.SignalR;

namespace Gateway;

/// <summary>The hub the program's ContentUpdateNotificationService subscribes to, at /hubs/contentupdate.</summary>
public sealed class ContentUpdateHub : Hub;
