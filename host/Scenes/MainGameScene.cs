using System.Collections.Generic;
using System.Linq;
using Hearts.ScriptUtils;
using Hearts.UI.ButtonVFX;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using LanvaTia.App.Core;
using LanvaTia.CardEngine;
using LanvaTia.Contexts.MainGameScene;
using LanvaTia.TrickBasedCardGame;
using LanvaTia.TrickBasedCardGame.AI;
using LanvaTia.Widget;
using SimpleWhist.Assets.Hearts.Contexts.MainGameScene;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static Host.SceneBuilder;

namespace Host.Scenes
{
    /// <summary>
    /// The game context: the table with the human seat (0) and the three computer seats, the
    /// card prefabs with their PlayMaker graph, the in-game windows, and the game's graph, which
    /// runs one action per CardGameState event that GameView sends.
    /// </summary>
    public static class MainGameScene
    {
        public const string Name = "MainGame";

        static readonly string[] Suits = { "spades", "hearts", "diamonds", "clubs", "joker" };
        public static readonly string[] SeatNames = { "You", "West", "Partner", "East" };

        public static void Register()
        {
            SceneManager.Register(Name, scene => Build());
        }

        static void Build()
        {
            if (!FsmVariables.GlobalVariables.Contains(GameView.FSM_VAR_GAME_MGR))
            {
                FsmVariables.GlobalVariables.Add(new FsmObject(GameView.FSM_VAR_GAME_MGR));
            }
            GameObject root = Obj(Name);
            MainGameSceneScreenDelegate contextDelegate = root.AddComponent<MainGameSceneScreenDelegate>();
            ZenjectBinding binding = root.AddComponent<ZenjectBinding>();
            binding.Components = new Component[] { contextDelegate };
            binding.BindType = ZenjectBinding.BindTypes.BaseType;
            root.AddComponent<SceneContext>();
            root.AddComponent<Context>();
            root.AddComponent<HeartInput>();

            GameObject game = Obj("Game", root);
            PlayMakerFSM fsm = game.AddComponent<PlayMakerFSM>();
            GameView gameView = game.AddComponent<GameView>();
            GameController controller = game.AddComponent<GameController>();
            ISMCTSCardAI cardAI = game.AddComponent<ISMCTSCardAI>();
            Set(cardAI, "_runOnMainThread", true);
            cardAI.mumberSimulationPerFrame = 1;
            Seat seat = game.AddComponent<Seat>();
            PlayCardAnim playCardAnim = game.AddComponent<PlayCardAnim>();
            PassCardAnim passCardAnim = game.AddComponent<PassCardAnim>();
            Set(controller, "_fsm", fsm);
            gameView.fsm = fsm;
            Set(gameView, "_cardAI", cardAI);
            Set(gameView, "_seat", seat);
            Set(gameView, "_playCard", playCardAnim);
            Set(gameView, "_passCard", passCardAnim);
            Set(playCardAnim, "_seat", seat);
            Set(playCardAnim, "_gameFsm", fsm);

            CardView cardPrefab = CardPrefab();
            FanCellView cellPrefab = Add<FanCellView>("FanCell");
            cellPrefab.rotation = Obj("Rotation", cellPrefab.gameObject).transform;
            cellPrefab.anchor = Obj("Anchor", cellPrefab.rotation.gameObject).transform;
            cellPrefab.prefabView = cardPrefab;
            cellPrefab.gameObject.MarkAsAsset();

            GameObject table = Obj("Table", root);
            seat.players = new List<Seat.PlayerSeat>();
            for (int i = 0; i < 4; i++)
            {
                AttachPrefab slot = Add<AttachPrefab>("TableSlot" + i, table);
                slot.prefab = cardPrefab.gameObject;
                seat.players.Add(new Seat.PlayerSeat
                {
                    prefabCard = slot,
                    pile = Obj("Pile" + i, table).transform,
                    seat = Obj("Seat" + i, table).transform,
                    pos = Obj("From" + i, table).transform,
                    rot = 90 * i
                });
            }

            GameObject canvas = Obj("GameCanvas", root);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            GameObject windows = WindowContainer("GameWindows", canvas);

            // The seats: the human's view and the computer players' views, each with its HUD.
            PlayerView playerView = Add<PlayerView>("PlayerView", table);
            List<PlayerUIDispatcher> dispatchers = new List<PlayerUIDispatcher> { Hud(playerView.gameObject, canvas, 0) };
            List<AIPlayerView> aiViews = new List<AIPlayerView>();
            for (int i = 1; i < 4; i++)
            {
                AIPlayerView aiView = Add<AIPlayerView>("AIPlayerView" + i, table);
                Set(aiView, "_cardAI", cardAI);
                dispatchers.Add(Hud(aiView.gameObject, canvas, i));
                aiViews.Add(aiView);
            }
            for (int i = 0; i < 4; i++)
            {
                dispatchers[i]._teammateUIDispatcher = dispatchers[(i + 2) % 4];
            }
            gameView.playerView = playerView;
            gameView.aiViews = aiViews;

            // The hand comes after the kitty, so that a tap by name finds the hand's view of a kept
            // kitty card rather than the kitty's, which is then out of sight.
            KittyView kitty = Add<KittyView>("Kitty", playerView.gameObject);
            kitty.prefabCell = cellPrefab;
            kitty.transform.localPosition = new Vector3(0, -8.5f, 0);
            FanView fanView = Add<FanView>("Hand", playerView.gameObject);
            fanView.prefabCell = cellPrefab;
            playerView.fanView = fanView;
            playerView.kitty = kitty;
            playerView.fsm = playerView.gameObject.AddComponent<PlayMakerFSM>();
            playerView.fsmGame = fsm;
            playerView.cardPos = table.transform;
            playerView.slotPassCards = new List<PlayerView.SlotPassCard>();
            for (int i = 0; i < 6; i++)
            {
                CardTrigger trigger = Trigger("DiscardSlot" + (i + 1), table);
                playerView.slotPassCards.Add(new PlayerView.SlotPassCard { position = trigger.transform, trigger = trigger });
            }
            CardTrigger playFrame = Trigger("PlayFrame", table);
            Set(playerView, "_playCardTrigger", playFrame);
            Set(playerView, "_playCardAnim", playerView.gameObject.AddComponent<Animator>());

            // Table decorations and effects.
            BiddingTopCards topCards = Add<BiddingTopCards>("TopCards", table);
            topCards.cardbackHolder = Obj("CardBacks", topCards.gameObject);
            CardView turnedUp = Object.Instantiate(cardPrefab, topCards.transform);
            turnedUp.name = "TurnedUpCard";
            turnedUp.gameObject.SetActive(false);
            ShuffleCardAnimation shuffle = Add<ShuffleCardAnimation>("Shuffle", table);
            shuffle.cards = Enumerable.Range(0, 8).Select(i => Obj("Back" + i, shuffle.gameObject).transform).ToList();
            shuffle.seats = seat.players.Select(p => p.seat).ToList();
            shuffle.gameObject.SetActive(false);
            EuchredEffectAnimation euchred = Add<EuchredEffectAnimation>("Euchred", canvas);
            euchred.effect = Obj("EuchredEffect", euchred.gameObject);
            euchred.effect.SetActive(false);
            Set(passCardAnim, "_animConfig", new Hearts.Config.CardPassAnimConfig { rotation = new FloatRange { min = 5, max = 15 }, delay = new FloatRange() });
            Set(passCardAnim, "_seat", seat);
            Set(passCardAnim, "_textPassCard", TmpUi("PassCardText", table, string.Empty));
            passCardAnim.groups = new List<PassCardAnim.GroupCard>
            {
                new PassCardAnim.GroupCard
                {
                    name = "discard", target = kitty.transform, posCaches = new List<Vector3>(),
                    cards = Enumerable.Range(0, 6).Select(i => Obj("Discard" + i, table).transform).ToList()
                }
            };

            CurrentTrumpUI trumpUI = TrumpBadge(canvas, gameView);
            gameView.currentTrumpUI = trumpUI;
            LastTrickLayer lastTrick = LastTrick(canvas, gameView);

            // The windows.
            WhistBidLayer bidLayer = BidLayer(windows);
            SelectTrumpLayer trumpLayer = TrumpLayer(windows);
            SelectRankLayer rankLayer = Window<SelectRankLayer>("RankLayer", windows);
            Button("Uptown", rankLayer.gameObject, "Uptown").onClick.AddListener(() => rankLayer.OnSelectType((int)Bid.Rank.UP_TOWN));
            Button("Downtown", rankLayer.gameObject, "Downtown").onClick.AddListener(() => rankLayer.OnSelectType((int)Bid.Rank.DOWN_TOWN));
            PassCardUI passCardUI = Add<PassCardUI>("KittyLayer", canvas);
            Set(passCardUI, "animator", passCardUI.gameObject.AddComponent<Animator>());
            passCardUI.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            passCardUI.gameObject.AddComponent<ShownInState>().state = "SHOW";
            Button discard = Button("Discard", passCardUI.gameObject, "Discard");
            discard.gameObject.AddComponent<ButtonScaleVFX>();
            discard.onClick.AddListener(passCardUI.OnClickPassCard);
            Set(passCardUI, "btnPassCard", discard);
            Set(playerView, "_btnPassCard", discard);
            ExplanationLayer explanation = Window<ExplanationLayer>("Explanation", windows);
            explanation._content = TmpUi("Explanation", explanation.gameObject, string.Empty);
            Button("OK", explanation.gameObject, "OK").onClick.AddListener(explanation.Close);
            UIPopupWindow scoreBoard = ScoreBoardWindow(windows, fsm);
            MatchComplete matchComplete = MatchCompleteWindow(windows, fsm);
            Button scoresButton = Button("Scores", canvas, "Scores");
            scoresButton.onClick.AddListener(() => fsm.SendEvent("SCOREBOARD"));

            GameTable report = game.AddComponent<GameTable>();
            report.gameView = gameView;
            report.lastTrickPanel = lastTrick.transform.Find("LastTrickPanel");

            // The game's graph.
            fsm.FsmName = "Game";
            ContextSwitch contextSwitch = game.AddComponent<ContextSwitch>();
            fsm.AddState("Start Or Resume", new CallMethod(gameView, "StartOrResume"));
            State(fsm, GameView.FSM_EVENT_START_GAME, new StartAction { gameView = gameView, controller = controller });
            State(fsm, GameView.FSM_EVENT_RESUME_GAME, new ResumeAction { playerView = playerView, fanView = fanView });
            State(fsm, GameView.FSM_EVENT_SETUP_STATE, new SetupAction());
            State(fsm, GameView.FSM_EVENT_ROUND_START, new RoundStartAction
            {
                fanView = fanView, playerView = playerView, shuffleCardAnim = shuffle, BlockUI = Obj("BlockUI", canvas),
                currentTrumpUI = trumpUI, groupLastTrick = lastTrick
            });
            State(fsm, GameView.FSM_EVENT_BIDDING, new BiddingAction
            {
                playerView = playerView, currentTrumpUI = trumpUI, whistBidLayer = bidLayer, trumpLayer = trumpLayer,
                gameView = gameView, fanView = fanView, otherCards = topCards
            });
            State(fsm, GameView.FSM_EVENT_SELECT_TRUMP, new SelectTrumpAction { playerView = playerView, selectTrump = trumpLayer, currentTrumpUI = trumpUI, whistBidLayer = bidLayer });
            State(fsm, GameView.FSM_EVENT_SELECT_RANK, new SelectRankAction { selectRank = rankLayer, playerView = playerView, currentTrumpUI = trumpUI, whistBidLayer = bidLayer });
            State(fsm, GameView.FSM_EVENT_POST_BIDDING, new PostBiddingAction
            {
                passCardAnim = passCardAnim, fanView = fanView, kitty = kitty, passCardUI = passCardUI, playerView = playerView,
                cardView = turnedUp, seatManager = seat, otherCards = topCards, currentTrumpUI = trumpUI
            });
            State(fsm, GameView.FSM_EVENT_PLAYING_STATE, new PlayingAction { playCardAnim = playCardAnim, playerView = playerView, currentTrumpUI = trumpUI });
            State(fsm, GameView.FSM_EVENT_TRICK_COMPLETE, new TrickCompleteAction
            {
                playCardAnim = playCardAnim, groupLastTrick = lastTrick,
                players = new List<BasePlayerView> { playerView }.Concat(aiViews).ToList()
            });
            State(fsm, GameView.FSM_EVENT_CHECK_LOSE_FAST, new CheckEndFastAction { _explanationLayer = explanation, _myPlayer = playerView });
            State(fsm, GameView.FSM_EVENT_ROUND_COMPLETE, new RoundCompleteAction
            {
                playerView = playerView, passCardAnim = passCardAnim, fanView = fanView, euchreEffect = euchred,
                windowScoreBoard = scoreBoard, _gameView = gameView
            });
            State(fsm, GameView.FSM_EVENT_END_GAME, new EndGameAction { gameView = gameView, windowMatchComplete = matchComplete }, RateMeDialog.Build(windows));
            State(fsm, "SCOREBOARD", new ScoreboardAction { gameView = gameView, windowScoreBoard = scoreBoard });
            State(fsm, "REDEAL", new ReDealAction { fanView = fanView, selectTrumpLayer = trumpLayer });
            TutorialGate.Build(fsm, windows, controller);
            State(fsm, "SCORE_RESULT_PLAY_AGAIN", new CallMethod(gameView, "StartGame"));
            State(fsm, "SCORE_RESULT_BACK_MAIN_MENU", new CallMethod(contextSwitch, "BackToMenu"));
        }

        /// <summary>
        /// True while a match runs on with nothing on the screen to answer: no window up but the
        /// loading screen, no card of seat 0 to play, and no kitty layer for seat 0's discard. A
        /// computer player, an animation or a timed step of the game is then still to come.
        /// </summary>
        public static bool RunsOn(IList<string> windows)
        {
            GameView view = Object.FindObjectOfType<GameView>();
            if (view == null || windows.Any(w => w != "LoadingScreen")) return false;
            return !view.playerView.fanView.CardViews().Any(c => c.fsm.ActiveStateName == "Play")
                && !ScreenPrinter.VisibleObjects().Any(go => go.GetComponent<PassCardUI>() != null);
        }

        /// <summary>A state named by its event, entered from anywhere when the event is sent.</summary>
        static void State(PlayMakerFSM fsm, string eventName, params FsmStateAction[] actions)
        {
            fsm.AddState(eventName, actions);
            fsm.Fsm.AddGlobalTransition(eventName, eventName);
        }

        static PlayerUIDispatcher Hud(GameObject seatView, GameObject canvas, int index)
        {
            PlayerUIDispatcher dispatcher = Add<PlayerUIDispatcher>("UI", seatView);
            GameObject hud = Obj("Hud " + SeatNames[index], canvas);
            PlayerUIView view = hud.AddComponent<PlayerUIView>();
            dispatcher._playerUIView = view;
            GameObject avatar = Obj("Avatar", hud);
            GameObject score = Obj("TricksGroup", hud);
            score.AddComponent<Image>();
            Set(view, "_groupAvatar", avatar);
            Set(view, "_groupScore", score);
            Set(view, "_avatarBorder", Add<Image>("Border", avatar));
            Set(view, "_imgAvatar", Add<Image>("Picture", avatar));
            Set(view, "_imgmAvatarBorderHighlight", Add<Image>("Highlight", avatar));
            Set(view, "_imgAvatarBorderEffect", Add<Image>("Effect", avatar));
            Set(view, "_matAvatarBorderEffect", new Material(Shader.Find("UI/Default")));
            Set(view, "_iconDealer", Obj("Dealer " + SeatNames[index], hud));
            Set(view, "_imgScore", score.GetComponent<Image>());
            Set(view, "_txtScore", TmpUi("Tricks " + SeatNames[index], score, string.Empty));
            Set(view, "_txtName", TmpUi("Name " + SeatNames[index], hud, string.Empty));
            BubbleChatbox bubble = Add<BubbleChatbox>("Bubble", hud);
            bubble.transform.localScale = Vector3.zero;
            Set(bubble, "listSuitRender", Suits.Take(4).Select(s => new BubbleChatbox.SuitRender { name = s, sprite = Sprite(s) }).ToList());
            Set(bubble, "image", Add<Image>("Suit", bubble.gameObject));
            Set(bubble, "text", TmpUi("Says " + SeatNames[index], bubble.gameObject, string.Empty));
            Set(view, "bubbleChatbox", bubble);
            return dispatcher;
        }

        /// <summary>
        /// The card: its sprites, rank text and the graph of its phases. In the pass and play phases
        /// a tap chooses the card: it moves to its target (a discard slot or the play frame), or, if
        /// it is not playable, stays, as a tapped card does outside these phases. A tap on a card in a discard slot sends it back to the hand.
        /// </summary>
        static CardView CardPrefab()
        {
            GameObject go = Obj("CardView");
            PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
            go.AddComponent<EventTrigger>();
            CardView card = go.AddComponent<CardView>();
            card.fsm = fsm;
            card.rankRenders = new List<CardView.RankRender>();
            card.suitRenders = Suits.Select(s => new CardView.SuitRender { name = s, suit = new Suit(s), sprite = Sprite(s) }).ToList();
            card.suitColors = Suits.Select(s => new CardView.SuitColor { name = s, suit = new Suit(s), color = s == "hearts" || s == "diamonds" ? new Color32(200, 0, 0, 255) : new Color32(0, 0, 0, 255) }).ToList();
            card.ranks = new List<SpriteRenderer> { Add<SpriteRenderer>("RankIcon", go) };
            card.suits = new List<SpriteRenderer> { Add<SpriteRenderer>("SuitIcon", go), Add<SpriteRenderer>("SuitCorner", go) };
            card.frontFaces = new List<SpriteRenderer> { Add<SpriteRenderer>("Face", go) };
            card.hightLights = new List<SpriteRenderer> { Add<SpriteRenderer>("HighLight", go) };
            card.rank = Add<TextMeshPro>("CardRank", go);
            card.Child = go.transform;
            card.CardRenderer = card.frontFaces[0];
            card.ShowHideObjects = new GameObject[0];
            card.prefabQueenAnim = Add<MainSuitScaleAnimation>("SuitScale");
            card.prefabQueenAnim.gameObject.MarkAsAsset();
            card.prefabHeartBrokenAnim = Add<BrokenHeartAnimation>("Broken");
            card.prefabHeartBrokenAnim.gameObject.MarkAsAsset();

            FsmVariables vars = fsm.FsmVariables;
            foreach (string name in new[] { "DefaultTarget", "FrameTarget", "Target", "FanView", "ReturnCard" }) vars.Add(new FsmGameObject(name));
            foreach (string name in new[] { "IsPlayable", "Drag_IsStraight", "ShiftHand_Enable", "Anchor_Enable", "Swipe_Enable", "ClickFrame_Enable",
                "DragCrossThresHold_Enable", "Scroll_Enable", "OutOfTarget", "IsPassThreshold" }) vars.Add(new FsmBool(name));
            foreach (string name in new[] { "Drag_ConeAngle", "Drag_Min", "Drag_Threshold", "ShiftHand_Amount", "ShiftHand_Time", "Anchor_Time",
                "Swipe_Speed", "Swipe_Angle" }) vars.Add(new FsmFloat(name));
            foreach (string name in new[] { "Drag_ConePoint", "Anchor_Point" }) vars.Add(new FsmVector2(name));
            vars.Add(new FsmString("PlayStyle")).Value = "tap";

            fsm.FsmName = "Card";
            fsm.AddState("Idle", Tap());
            fsm.AddState("Idle Tap", new CardStep { step = CardStep.Refuse });
            fsm.AddState("Pass", Tap());
            fsm.AddState("Pass Tap", new CardStep { step = CardStep.Choose });
            fsm.AddState("Pass Move", MoveTo(vars.GetFsmGameObject("DefaultTarget")));
            fsm.AddState("In Slot", new CardStep { step = CardStep.Chosen }, Tap());
            fsm.AddState("Unchoose", new CardStep { step = CardStep.Unchoose });
            fsm.AddState("Return Move", MoveTo(vars.GetFsmGameObject("ReturnCard")));
            fsm.AddState("Returned", new CardStep { step = CardStep.Returned });
            fsm.AddState("Play", Tap());
            fsm.AddState("Play Tap", new CardStep { step = CardStep.Choose });
            fsm.AddState("Play Move", MoveTo(vars.GetFsmGameObject("DefaultTarget")));
            fsm.AddState("Played", new CardStep { step = CardStep.Chosen });
            fsm.AddTransition("Idle", "TAP", "Idle Tap");
            fsm.AddTransition("Idle Tap", "REFUSED", "Idle");
            fsm.AddTransition("Pass", "TAP", "Pass Tap");
            fsm.AddTransition("Pass Tap", "MOVE", "Pass Move");
            fsm.AddTransition("Pass Tap", "REFUSED", "Pass");
            fsm.AddTransition("Pass Move", "FINISHED", "In Slot");
            fsm.AddTransition("In Slot", "TAP", "Unchoose");
            fsm.AddTransition("Unchoose", "MOVE", "Return Move");
            fsm.AddTransition("Return Move", "FINISHED", "Returned");
            fsm.AddTransition("Play", "TAP", "Play Tap");
            fsm.AddTransition("Play Tap", "MOVE", "Play Move");
            fsm.AddTransition("Play Tap", "REFUSED", "Play");
            fsm.AddTransition("Play Move", "FINISHED", "Played");
            fsm.Fsm.AddGlobalTransition("IDLE", "Idle");
            fsm.Fsm.AddGlobalTransition("DESELECT", "Idle");
            fsm.Fsm.AddGlobalTransition("PASS_CARD_ENTER", "Pass");
            fsm.Fsm.AddGlobalTransition("PLAY_CARD_ENTER", "Play");
            go.MarkAsAsset();
            return card;
        }

        static EventTriggerAction Tap()
        {
            return new EventTriggerAction { triggerType = EventTriggerType.PointerClick, sendEvent = new FsmEvent("TAP") };
        }

        static DoTweenTransform MoveTo(FsmGameObject target)
        {
            return new DoTweenTransform { space = Space.World, transform = target, position = new FsmVector3(), duration = 0.2f };
        }

        static CardTrigger Trigger(string name, GameObject parent)
        {
            CardTrigger trigger = Add<CardTrigger>(name, parent);
            Set(trigger, "_sprite", Add<SpriteRenderer>("Frame", trigger.gameObject));
            Set(trigger, "_collider", trigger.gameObject.AddComponent<BoxCollider2D>());
            Set(trigger, "_colliderChild", Add<BoxCollider2D>("Edge", trigger.gameObject));
            return trigger;
        }

        static CurrentTrumpUI TrumpBadge(GameObject canvas, GameView gameView)
        {
            CurrentTrumpUI trump = Add<CurrentTrumpUI>("CurrentTrump", canvas);
            trump.gameView = gameView;
            Set(trump, "sprHeart", Sprite("hearts"));
            Set(trump, "sprDiamond", Sprite("diamonds"));
            Set(trump, "sprClub", Sprite("clubs"));
            Set(trump, "sprSpade", Sprite("spades"));
            Set(trump, "sprRedBorder", Sprite("our bid"));
            Set(trump, "sprBlueBorder", Sprite("their bid"));
            Set(trump, "imgCurrentTrump", Add<Image>("TrumpSuit", trump.gameObject));
            Set(trump, "imgHolder", Add<Image>("Holder", trump.gameObject));
            Set(trump, "imgBorder", Add<Image>("Border", trump.gameObject));
            Set(trump, "targetTransform", Add<RectTransform>("Target", trump.gameObject));
            Set(trump, "content", TmpUi("Contract", trump.gameObject, string.Empty));
            TextMeshProUGUI noTrump = TmpUi("NoTrump", trump.gameObject, "No Trump");
            noTrump.gameObject.SetActive(false);
            Set(trump, "noTrumpText", noTrump);
            trump.gameObject.SetActive(false);
            return trump;
        }

        static LastTrickLayer LastTrick(GameObject canvas, GameView gameView)
        {
            LastTrickLayer layer = Add<LastTrickLayer>("LastTrick", canvas);
            Set(layer, "gameView", gameView);
            GameObject panel = Obj("LastTrickPanel", layer.gameObject);
            panel.transform.localScale = Vector3.zero;
            Set(layer, "panelTF", panel.transform);
            Image icon = Add<Image>("LastTrickIcon", layer.gameObject);
            icon.gameObject.AddComponent<Button>().onClick.AddListener(layer.ToggleTrickPanel);
            Set(layer, "btnLastTrickIcon", icon);
            Set(layer, "collapsedSprite", Sprite("collapsed"));
            Set(layer, "expandedSprite", Sprite("expanded"));
            Set(layer, "groupNoTrick", Obj("NoTrick", panel));
            GameObject hasTrick = Obj("HasTrick", panel);
            hasTrick.SetActive(false);
            Set(layer, "groupHasTrick", hasTrick);
            CardUGUITheme theme = Add<CardUGUITheme>("Theme", layer.gameObject);
            theme.rankRenders = Enumerable.Range(1, 15).Select(r => new CardView.RankRender { name = r.ToString(), rank = r, sprite = Sprite("rank" + r) }).ToList();
            theme.suitRenders = Suits.Select(s => new CardView.SuitRender { name = s, suit = new Suit(s), sprite = Sprite(s) }).ToList();
            theme.suitColors = Suits.Select(s => new CardView.SuitColor { name = s, suit = new Suit(s) }).ToList();
            Set(layer, "cardUIViewSlots", Enumerable.Range(0, 4).Select(i =>
            {
                CardViewUGUI slot = Add<CardViewUGUI>("LastTrick " + SeatNames[i], hasTrick);
                slot.theme = theme;
                slot.rank = TmpUi("Rank", slot.gameObject, string.Empty);
                slot.rankImage = Add<Image>("RankImage", slot.gameObject);
                slot.suits = new List<Image> { Add<Image>("Suit", slot.gameObject) };
                slot.hightLights = new List<Image> { Add<Image>("HighLight", slot.gameObject) };
                slot.frontFaces = new List<Image>();
                return slot;
            }).ToArray());
            return layer;
        }

        /// <summary>One button per bid, named like "10 uptown", and Pass.</summary>
        static WhistBidLayer BidLayer(GameObject windows)
        {
            WhistBidLayer layer = Window<WhistBidLayer>("BidLayer", windows);
            layer.posUpTown = Obj("UpTown", layer.gameObject).transform;
            layer.posDownTown = Obj("DownTown", layer.gameObject).transform;
            layer.posNoTrump = Obj("NoTrump", layer.gameObject).transform;
            layer.bidButtons = new List<WhistBidLayer.BidButton>();
            string[] ranks = { "uptown", "downtown", "no trump" };
            for (int tricks = 9; tricks <= 13; tricks++)
            {
                for (int rank = 0; rank < 3; rank++)
                {
                    string name = tricks + " " + ranks[rank];
                    int index = layer.bidButtons.Count;
                    Button button = Button(name, layer.gameObject, name);
                    button.onClick.AddListener(() => layer.OnClickBid(index));
                    layer.bidButtons.Add(new WhistBidLayer.BidButton { numberOfTricks = tricks, rank = (Bid.Rank)rank, button = button });
                }
            }
            layer.btnPass = Button("Pass", layer.gameObject, "Pass");
            layer.btnPass.onClick.AddListener(layer.OnClickPass);
            return layer;
        }

        static SelectTrumpLayer TrumpLayer(GameObject windows)
        {
            SelectTrumpLayer layer = Window<SelectTrumpLayer>("TrumpLayer", windows);
            layer.suitButtons = Suits.Take(4).Select(s =>
            {
                Button button = Button(s, layer.gameObject, s);
                button.onClick.AddListener(() => layer.OnOrderUp(s));
                return button;
            }).ToList();
            layer.btnPass = Button("Pass", layer.gameObject, "Pass");
            layer.btnPass.onClick.AddListener(layer.OnPass);
            layer.btnPass.gameObject.SetActive(false);
            return layer;
        }

        static UIPopupWindow ScoreBoardWindow(GameObject windows, PlayMakerFSM fsm)
        {
            UIPopupWindow window = Window<UIPopupWindow>("ScoreBoard", windows);
            GameObject go = window.gameObject;
            ScoreboardLayer layer = go.AddComponent<ScoreboardLayer>();
            go.AddComponent<ScoreboardDataParser>();
            go.AddComponent<ScoreBoard>();
            Set(layer, "_lbTitle", TmpUi("Title", go, "Score Board"));
            Set(layer, "_listLabelPlayerName", Enumerable.Range(0, 4).Select(i =>
            {
                ScoreboardColumnItem column = Add<ScoreboardColumnItem>("Column" + i, go);
                Set(column, "_lbPlayerName", TmpUi("Player " + (i + 1), column.gameObject, string.Empty));
                Set(column, "_lbTotalScore", TmpUi("Total " + (i + 1), column.gameObject, string.Empty));
                return column;
            }).ToList());
            Set(layer, "_listLabelScores", new List<TextMeshProUGUI> { TmpUi("Our score", go, string.Empty), TmpUi("Their score", go, string.Empty) });
            ScoreboardScrollView scroll = Add<ScoreboardScrollView>("Rounds", go);
            scroll._container = Add<RectTransform>("RoundRows", scroll.gameObject);
            ScoreboardRowItem row = Add<RectTransform>("Round").gameObject.AddComponent<ScoreboardRowItem>();
            Set(row, "_lbRound", TmpUi("Round", row.gameObject, string.Empty));
            Set(row, "_listLabelPlayerScores", new List<TextMeshProUGUI> { TmpUi("Us", row.gameObject, string.Empty), TmpUi("Them", row.gameObject, string.Empty) });
            row.gameObject.MarkAsAsset();
            scroll._prefabRowItem = row;
            Set(layer, "_scoreScrollView", scroll);
            Set(layer, "fsm", fsm);
            Set(layer, "_window", window);
            Set(layer, "_lbHowToPlayDesc", TmpUi("Rules", go, string.Empty));
            Button next = Button("Continue", go, string.Empty);
            Set(layer, "_lbButton", TmpUi("ContinueLabel", next.gameObject, string.Empty));
            next.onClick.AddListener(() => layer.Dismiss(false));
            return window;
        }

        static MatchComplete MatchCompleteWindow(GameObject windows, PlayMakerFSM fsm)
        {
            MatchComplete window = Window<MatchComplete>("MatchComplete", windows);
            GameObject go = window.gameObject;
            window.fsm = fsm;
            Set(window, "txtOurTotalPoint", TmpUi("Our points", go, string.Empty));
            Set(window, "txtTheirTotalPoint", TmpUi("Their points", go, string.Empty));
            Set(window, "ourRanks", new[] { Label("Our rank", go, "We won"), Label("Our rank ", go, "We lost") }.Select(l => l.gameObject).ToArray());
            Set(window, "theirRanks", new[] { Label("Their rank", go, "They won"), Label("Their rank ", go, "They lost") }.Select(l => l.gameObject).ToArray());
            Button("Play Again", go, "Play Again").onClick.AddListener(window.PlayAgain);
            Button("Back to Menu", go, "Back to Menu").onClick.AddListener(window.BackToMenu);
            return window;
        }

        static TextMeshProUGUI TmpUi(string name, GameObject parent, string text)
        {
            TextMeshProUGUI tmp = Add<TextMeshProUGUI>(name, parent);
            tmp.text = text;
            return tmp;
        }

        static Sprite Sprite(string name)
        {
            return UnityEngine.Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), Vector2.zero);
        }
    }

    /// <summary>
    /// The steps of a card's graph that call the card: choosing it for its target (refused when
    /// it is not playable), arriving there, and taking it back from a discard slot.
    /// </summary>
    public class CardStep : FsmStateAction
    {
        public const string Choose = "choose", Chosen = "chosen", Unchoose = "unchoose", Returned = "returned", Refuse = "refuse";

        public string step;

        public override void OnEnter()
        {
            CardView card = Owner.GetComponent<CardView>();
            GameObject target = card.DefaultTarget.Value;
            switch (step)
            {
                case Choose:
                case Refuse:
                    card.OnClick();
                    if (step == Choose && card.IsPlayable.Value && target != null)
                    {
                        card.fsm.FsmVariables.GetFsmGameObject("ReturnCard").Value = card.transform.parent.gameObject;
                        card.OnChooseBegin(target);
                        Fsm.Event("MOVE");
                    }
                    else
                    {
                        Debug.Output.WriteLine("[table] " + card.Card.UniqueID + " cannot be played now");
                        Fsm.Event("REFUSED");
                    }
                    break;
                case Chosen:
                    card.OnChooseEnd(target);
                    break;
                case Unchoose:
                    card.OnUnChooseBegin(target);
                    Fsm.Event("MOVE");
                    break;
                case Returned:
                    card.OnUnChooseEnd(target);
                    break;
            }
        }
    }

    /// <summary>Shows its object (CanvasGroup) only while its Animator is in the state that its animation shows it in.</summary>
    public class ShownInState : MonoBehaviour
    {
        public string state;

        void LateUpdate()
        {
            GetComponent<CanvasGroup>().alpha = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state) ? 1f : 0f;
        }
    }

    /// <summary>Loads the main menu context again, as the menu button of the match end does.</summary>
    public class ContextSwitch : MonoBehaviour
    {
        public void BackToMenu()
        {
            AppHub hub = FindObjectOfType<AppHub>();
            hub.LoadContext(hub.contextDataList.Find(c => c.sceneName == MainMenuScene.Name));
        }
    }

    /// <summary>
    /// Prints what the table shows whenever it changes: the human's hand (and the kitty while it
    /// is up), the bids, the trump and contract, the cards on the table, the tricks won, and the
    /// last trick while its panel is open.
    /// </summary>
    public class GameTable : MonoBehaviour
    {
        public GameView gameView;
        public Transform lastTrickPanel;

        string m_Shown = string.Empty;

        void LateUpdate()
        {
            CardGameManager game = gameView.GameManager;
            if (game == null || game.RoundData == null) return;
            List<string> lines = new List<string>();
            PlayerView player = gameView.playerView;
            lines.Add("hand: " + Cards(player.fanView, player));
            if (player.kitty.transform.localPosition.y > -8f) lines.Add("kitty: " + Cards(player.kitty, player));
            lines.Add("discards: " + string.Join(" ", player.slotPassCards.Where(s => s.cardView != null).Select(s => s.cardView.Card.UniqueID)));
            lines.Add("bids: " + string.Join(", ", game.Players.Where(p => game.RoundData.playersBids.ContainsKey(p))
                .Select(p => Seat(p) + " " + Describe(game.RoundData.playersBids[p]))));
            Bid bid = game.BidManager.chosenBid;
            string contract = bid == null ? string.Empty : " (" + Seat(game.GetPlayerAtIndex(game.BidManager.playerIndex)) + " " + Describe(bid)
                + (game.BidManager.subRank != Bid.Rank.NONE ? " " + game.BidManager.subRank : string.Empty) + ")";
            lines.Add("trump: " + (game.RoundData.TrumpSuit != null ? game.RoundData.TrumpSuit.name : "none") + contract);
            lines.Add("table: " + string.Join(", ", game.Table.PlayArea.GetCards().Select(c => c.UniqueID)));
            lines.Add("tricks won: " + string.Join(", ", game.Players.Select(p => Seat(p) + " " + game.RoundData.GetNumberOfWonTricks(p))));
            lines.Add("turn: " + Seat(game.GetPlayerAtIndex(game.activePlayerIndex)));
            if (lastTrickPanel.localScale != Vector3.zero) lines.Add("last trick: " + LastTrick());
            string shown = string.Join("\n", lines);
            if (shown == m_Shown) return;
            m_Shown = shown;
            Debug.Output.WriteLine("[table] " + shown.Replace("\n", "\n[table] "));
        }

        /// <summary>Each seat's card in the open panel (one slot a seat), and the seat whose card is highlighted.</summary>
        string LastTrick()
        {
            List<CardViewUGUI> slots = lastTrickPanel.GetComponentsInChildren<CardViewUGUI>().ToList();
            if (slots.Count == 0) return "none";
            CardViewUGUI won = slots.First(s => s.hightLights[0].enabled);
            return string.Join(", ", slots.Select((s, i) => MainGameScene.SeatNames[i] + " " + s.Card.UniqueID)) + " (won: " + MainGameScene.SeatNames[slots.IndexOf(won)] + ")";
        }

        /// <summary>The cards of the fan, less those laid in the discard slots.</summary>
        static string Cards(FanView fan, PlayerView player)
        {
            return string.Join(" ", fan.CardViews().Where(v => v != null && !player.slotPassCards.Any(s => s.cardView == v)).Select(v => v.Card.UniqueID));
        }

        static string Seat(TrickPlayer player)
        {
            return MainGameScene.SeatNames[player.GetIndex()];
        }

        static string Describe(Bid bid)
        {
            return bid.pass ? "pass" : bid.numberOfTricks + " " + bid.rankBid;
        }
    }
}
