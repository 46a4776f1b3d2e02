// Stand-in for the maker's game-service SDK (Jalnodor.Libraries.DarkMatter.GameService): Initialize asks the game
// server stand-in (Jalnodor.Libraries.GameServer.Server) for the manifest and hands its text to whoever listens
// (onManifestReceived); a server failure rejects the promise.
using System;
using Jalnodor.Libraries.GameServer;
using RSG;
using UnityEngine;

namespace Jalnodor.Libraries.DarkMatter
{
    public partial class GameServiceConfiguration
    {
        public GameServiceConfiguration(string gameId, string apiKey, string url, string apiSecret, string signingKey, string[] versions)
        {
            this.gameId = gameId;
            this.url = url;
        }

        public string gameId { get; private set; }
        public string url { get; private set; }
    }

    public partial class GameServiceResponse
    {
        public bool success;
    }

    public partial class GameService
    {
        private static readonly GameService s_Instance = new GameService();

        public static GameService Instance { get { return s_Instance; } }

        /// <summary>The manifest text of each successful answer of the server.</summary>
        public event Action<string> onManifestReceived;

        public void PreInitialize()
        {
            Debug.Log("[GameService] pre-initialized");
        }

        public IPromise<GameServiceResponse> Initialize(GameServiceConfiguration config)
        {
            Debug.Log("[GameService] initializing game " + config.gameId);
            return FetchManifest();
        }

        public IPromise<GameServiceResponse> FetchManifest()
        {
            Promise<GameServiceResponse> promise = new Promise<GameServiceResponse>();
            string manifest;
            try
            {
                manifest = Server.GetManifest();
            }
            catch (Exception e)
            {
                Debug.Log("[GameService] server error: " + e.Message);
                promise.Reject(e);
                return promise;
            }
            Debug.Log("[GameService] manifest received");
            if (onManifestReceived != null) onManifestReceived(manifest);
            promise.Resolve(new GameServiceResponse { success = true });
            return promise;
        }
    }
}

namespace Jalnodor.Libraries.GameServer
{
    /// <summary>The game server stand-in: serves the manifest from StreamingAssets/manifest.json.</summary>
    public static partial class Server
    {
        /// <summary>The manifest's text; throws when the file is missing or is not a JSON object.</summary>
        public static string GetManifest()
        {
            string path = System.IO.Path.Combine(Application.streamingAssetsPath, "manifest.json");
            string text = System.IO.File.ReadAllText(path);
            Newtonsoft.Json.Linq.JObject.Parse(text);
            return text;
        }
    }
}
