/*
 * Tests the ad, store, analytics and rate-me components by building each one on a new GameObject
 * and injecting it from one Zenject container, which holds a single GameData and a single
 * GameEventManager. The test class registers itself as a listener on that manager, so every
 * tracked event id lands in m_Events, and the store test checks that list for Restore_Success.
 * Each test gets a new instance: the constructor resets the player loop and deletes the "default"
 * profile before binding, so counters such as placementsCount start empty unless a test loads
 * saved data. Each component is injected as soon as it is built, so a test adds the components
 * another resolves before adding that one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalnodor.Libraries.DarkMatter;
using LanvaTia.App.Core.Analytic;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Event;
using LanvaTia.App.InAppPurchaser.Events;
using LanvaTia.App.Localization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class AdsStoreRateTests : IGameEventHandler
    {
        /// <summary>
        /// Event ids in the order HandleEvent received them; repeats are kept.
        /// </summary>
        private readonly List<int> m_Events = new List<int>();
        private readonly GameData m_Data;
        private readonly GameEventManager m_EventManager = new GameEventManager();
        private readonly DiContainer m_Container = new DiContainer();

        /// <summary>
        /// The profile is deleted before GameData is bound and before any component reads it. The
        /// test starts listening before any component can track an event, so nothing is missed.
        /// </summary>
        public AdsStoreRateTests()
        {
            PlayerLoop.Reset();
            m_Data = TestGame.NewGameData();
            m_Data.DeleteProfileData("default");
            m_Container.Bind<GameData>().FromInstance(m_Data);
            m_Container.Bind<GameEventManager>().FromInstance(m_EventManager);
            m_EventManager.AddListener(this);
        }

        void IGameEventHandler.HandleEvent(int eventId, object data)
        {
            m_Events.Add(eventId);
        }

        /// <summary>
        /// Builds T inside PlayerLoop.Build and binds it, so later components can resolve it, then
        /// injects it. It then advances one frame, so the new component gets that frame before the
        /// test calls it.
        /// </summary>
        private T Add<T>() where T : MonoBehaviour
        {
            T component = null;
            PlayerLoop.Build(() =>
            {
                component = new GameObject(typeof(T).Name).AddComponent<T>();
                m_Container.Bind<T>().FromInstance(component);
                m_Container.Inject(component);
            });
            PlayerLoop.Frame();
            return component;
        }

        [Fact]
        public void WithNoAdReadyAPlayStartsAndAPlacementIsDueOnlyPastItsInterval()
        {
            var ads = Add<AdvertisementManager>();
            var controller = Add<GameController>();

            Assert.False(ads.IsRewardedReady());
            // With no rewarded ad ready, CheckAvailablePlaySession still returns true on each of
            // four calls in a row.
            Assert.All(Enumerable.Range(0, 4), _ => Assert.True(controller.CheckAvailablePlaySession()));

            // The manifest's interval is 2: the hit after the second is due and the count starts again.
            m_Data.GetProfileData<AdsRegistryData>().placementsCount.Clear();
            // Clearing first drops any counts the play-session checks above left, so the sequence
            // starts from zero: calls one and two are not due, call three is, and call four is
            // not.
            Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(_ => ads.IsPlacementExceedInterval(PlacementConstant.PlayGame)));
            // An unknown placement is never due, and asking about it adds no key to the counts.
            Assert.False(ads.IsPlacementExceedInterval("no_such_placement"));
            Assert.False(m_Data.GetProfileData<AdsRegistryData>().placementsCount.ContainsKey("no_such_placement"));
        }

        [Fact]
        public void TheStoreRestoresNothingUnpaidAndATestMarkedPurchaseRemovesAds()
        {
            // Localization, analytics and both trackers are added first, so they are bound when
            // the ads and store managers are injected.
            DarkMatter.Instance.PreInitialize();
            Add<LocalizationManager>();
            Add<AnalyticManager>();
            Add<IAPTracking>();
            Add<CrashlyticsTracking>();
            var ads = Add<AdvertisementManager>();
            var store = Add<PurchaseManager>();

            // With nothing marked bought, a restore raises no Restore_Success and ads stay on.
            store.RestoreProduct();
            Assert.DoesNotContain(GameEvent.IAP.Restore_Success, m_Events);
            Assert.False(ads.IsRemovedAd());

            // Once REMOVE_ADS is marked bought, the next restore raises Restore_Success and turns
            // ads off.
            StoreStandIn.MarkBought(PurchaseManager.REMOVE_ADS);
            store.RestoreProduct();
            Assert.Contains(GameEvent.IAP.Restore_Success, m_Events);
            Assert.True(ads.IsRemovedAd());
            // Once ads are removed the placement is not even counted.
            m_Data.GetProfileData<AdsRegistryData>().placementsCount.Clear();
            // The play session is allowed, and the placement counts cleared just before stay
            // empty.
            Assert.True(Add<GameController>().CheckAvailablePlaySession());
            Assert.Empty(m_Data.GetProfileData<AdsRegistryData>().placementsCount);
        }

        [Fact]
        public void AMatchStartReachesTheAnalyticsAndCrashReportingStandIns()
        {
            DarkMatter.Instance.PreInitialize();
            Add<LocalizationManager>();
            Add<AnalyticManager>();
            Add<IngameTracking>();
            Add<CrashlyticsTracking>();
            var match = new TestGame("BidWhist");
            var log = new StringWriter();
            // Logged lines go to this writer so the test can search them. The finally sets the
            // output back to null even when Track throws.
            Debug.Output = log;
            try
            {
                // Start_Game carries the match manager as its data; both log lines must name its
                // game type, "BidWhist".
                m_EventManager.Track(GameEvent.Game.Start_Game, match.Manager);
            }
            finally
            {
                Debug.Output = null;
            }
            Assert.Contains("[DarkMatter analytics] ms BidWhist//", log.ToString());
            Assert.Contains("[Crashlytics] key game_type = BidWhist", log.ToString());
        }

        [Fact]
        public void ThePromptComesAfterTheConfiguredSessionsAndMatchesAtAListedPlaceAndRemembersTheAnswer()
        {
            Add<RateMeTracking>();
            m_Data.LoadProfileData();
            var rate = Add<RateMeController>();
            RateMeData rateData = m_Data.GetProfileData<RateMeData>();
            RateMeConfig config = m_Data.GetGlobalData<RateMeConfig>();
            var match = new TestGame("Classic");
            match.Manager.StartGame();
            match.Run();
            var scores = match.Manager.RoundScore;
            // Place is 1 when seat 0's team has the higher total, otherwise 2, so a tie counts as
            // 2. For example, 7 to 5 gives 1 and 5 to 5 gives 2.
            int place = scores.GetTotalScore(match.Manager.Players[0].Team) > scores.GetTotalScore(match.Manager.Players[1].Team) ? 1 : 2;

            // Exactly the configured number of sessions and finished games are tracked. The dialog
            // stays hidden before each End_Game, and after the last one it shows only when the
            // recorded place is in the configured list.
            for (int i = 0; i < config.totalSession; i++)
            {
                m_EventManager.Track(GameEvent.Session.New_Session);
            }
            for (int i = 0; i < config.totalGamePlayed; i++)
            {
                Assert.False(rate.IsShowDialog());
                m_EventManager.Track(GameEvent.Game.End_Game, match.Manager);
            }
            Assert.Equal(place, rateData.lastGamePlace);
            Assert.Equal(config.lastGamePlace.Contains(place), rate.IsShowDialog());

            // Forcing the first listed place makes the dialog due, whatever the real result was.
            rateData.lastGamePlace = config.lastGamePlace[0];
            Assert.True(rate.IsShowDialog());
            TextWriter console = System.Console.Out;
            var output = new StringWriter();
            // OnRate writes to the console, so the console is captured to find the store URL, and
            // the finally restores the original writer.
            System.Console.SetOut(output);
            try
            {
                rate.OnRate();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            Assert.Contains(config.storeUrl, output.ToString());
            Assert.False(rate.IsShowDialog());
            // Reloading the profile shows that HasRated was saved, not only held in memory.
            m_Data.LoadProfileData();
            Assert.Equal(RateMeData.State.HasRated, m_Data.GetProfileData<RateMeData>().state);
        }
    }
}
