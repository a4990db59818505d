// Stand-in for the backend gateway: starts the in-memory backend and hosts the client.
Gateway.GatewayApp.Create(args).Run();
