// Stand-in for the game's servers: builds and starts the web app (REST, files, sockets).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public static class ServerApp
    {
        public static Handle Start(string url, string dataFile = null, int tickMs = 1000)
        {
            dataFile ??= Path.Combine(AppContext.BaseDirectory, "data.json");
            var state = new ServerState(dataFile, tickMs);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            app.UseRouting();
            app.UseWebSockets();
            SocketServer.Map(app, state);
            Files.Map(app, state);
            Rest.Map(app, state);
            app.StartAsync().GetAwaiter().GetResult();
            return new Handle(app, state);
        }

        public class Handle : IDisposable, IAsyncDisposable
        {
            public readonly WebApplication App;
            public readonly ServerState State;

            // The address it listens on (the real port when the url asked for port 0).
            public string Url => App.Urls.First();

            public Handle(WebApplication app, ServerState state)
            {
                App = app;
                State = state;
            }

            public async ValueTask DisposeAsync()
            {
                await App.StopAsync();
                await App.DisposeAsync();
            }

            public void Dispose()
            {
                DisposeAsync().AsTask().GetAwaiter().GetResult();
            }
        }
    }
}
