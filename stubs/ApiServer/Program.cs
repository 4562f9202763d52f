// Stand-in for the office's server (the API that the app's ConnectServices calls): an in-memory
// store seeded from seed.json. Listens on http://127.0.0.1:5080 unless --urls says otherwise.
ApiServer.ApiServerHost.Build(args).Run();
