/*
 * Shared base for the manifest bootstrap loaders. It holds the manifest, the game data, event,
 * dialog and localization services, and a coroutine starter, all of which subclasses assign in
 * their constructors, plus progress and retry state. Two helpers copy manifest values into game
 * data and configure an HTTP proxy from manifest settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using Jalnodor.Libraries.DarkMatter;
using TinyJSON;
using UnityEngine;
using Hearts.UI.GenericDialog;
using LanvaTia.App.Core.Bootstrapping;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.Localization;

public class IManifestBootstrapLoader
{
    protected Manifest _manifest;
    protected Func<IEnumerator, Coroutine> _coroutine;
    protected GameData _gameData;
    protected GameEventManager _eventManager;
    protected DialogManager _dialogManager;
    protected LocalizationManager _localizationManager;
    protected GameServiceConfiguration _gameServiceConfig;

    protected bool _isWaitForSync;
    protected float _progress;
    protected int _numRetry;

    protected void AddPrototypeData()
    {
        var prototypeData = _manifest.GetValues();
        _gameData.AddPrototypeData(prototypeData);
    }

    protected void ConfigProxy()
    {
        // The proxy is set only when gameService.proxy.enabled is true; otherwise
        // HTTPManager.Proxy is not touched.
        bool useProxy = _manifest.GetValue(false, "gameService", "proxy", "enabled");
        if (useProxy)
        {
            var host = _manifest.GetValue("http://localhost", "gameService", "proxy", "host");
            var port = _manifest.GetValue(8888, "gameService", "proxy", "port");
            // Host and port are joined with a colon, so port 8888 gives the host followed by
            // ":8888", and the result must parse as a Uri.
            var address = String.Format("{0}:{1}",host, port);
            HTTPManager.Proxy = new HTTPProxy(new Uri(address), null, true);    
        }
    }
}
