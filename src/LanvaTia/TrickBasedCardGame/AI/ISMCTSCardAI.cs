/*
 * Builds a move tree by replaying simulated rounds on a private CardGameManager copy of the real
 * game, and hands the tree to callers. The search starts when the real game completes post-bidding
 * or resume, once any earlier worker loop has exited, and stops when the real round completes.
 * Each simulation reloads the copy from simulationArgument under thisLock, and the simulated
 * card-played and round-complete events walk activeNode down the tree and push rank rewards back
 * up. Real plays move rootNode to the played card's child, and DeterminePlay polls rootNode until
 * it is ready.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using LanvaTia.App.Core.Data;
using LanvaTia.App.Core.Data.V1;
using LanvaTia.CardEngine;
using LanvaTia.TrickBasedCardGame.Operations;
using Zenject;
using System.Linq;
using System;

namespace LanvaTia.TrickBasedCardGame.AI
{
    public class ISMCTSCardAI : MonoBehaviour
    {
        [SerializeField]
        private bool _extenNodePool; // For testing purpose, we don't have any idea for release timing.

        /// <summary>
        /// Refreshed by Count from originNode.visits every half second; serialized so it shows in
        /// the inspector.
        /// </summary>
        [SerializeField]
        private int _totalSimulation;

        /// <summary>
        /// Simulations per second over the last half-second window, rounded to a whole number by
        /// Count.
        /// </summary>
        [SerializeField]
        private float _simulationPerSec;

        private CardGameData m_CardGameData;

        [Inject]
        private GameData m_GameData;

        private string m_Gametype;

        private EndOfGameConfig m_EndOfGameConfig;

        private CardGameManager m_RealCardGame;
        private CardGameManager m_SimulationCardGame;

        /// <summary>
        /// originNode stays the first root made by Fire while rootNode advances one child per real
        /// play. Rewards backed up through parent links therefore still reach originNode.
        /// </summary>
        private Node originNode;
        private Node rootNode;
        private Node activeNode;
        /// <summary>
        /// Fixed at four seats; with fewer players the slots past the last seat stay null and are
        /// not walked.
        /// </summary>
        private UCBController[] m_VirtualControllers = new UCBController[4];

        /// <summary>
        /// Snapshot of the real game that each simulation is filled from; RealPlayerInputRequerd
        /// replaces it whole, under thisLock.
        /// </summary>
        private SimulationArgument simulationArgument;

        /// <summary>
        /// Simulations started per frame when the search runs as a coroutine on the main thread.
        /// </summary>
        public int mumberSimulationPerFrame = 10;

        /// <summary>
        /// Set by Fire and cleared by StopSimulation; the search loops, Count and DeterminePlay's
        /// first wait all check it.
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// True from the start of SimulationOnThread until its loop has exited and the flag is
        /// cleared on the main thread.
        /// </summary>
        private bool _isThreading;

        /// <summary>
        /// Reused by SimulationRoundComplete for the distinct final scores and the rank of each
        /// seat.
        /// </summary>
        private List<int> _ranks = new List<int>(4);
        private List<int> _scores = new List<int>(4);


        public int TotalSimulation
        {
            get { return _totalSimulation; }
        }

        public float SimulationPerSec
        {
            get { return _simulationPerSec; }
        }

        public Node GetRootNode()
        {
            return rootNode;
        }

        /// <summary>
        /// Must run before the real game completes post-bidding or resume, since those completions
        /// start the search; round completion stops it.
        /// </summary>
        public void Setup(CardGameManager cardGame, string gameType, EndOfGameConfig endOfGameConfig)
        {
            m_RealCardGame = cardGame;
            m_CardGameData = m_GameData.GetGlobalData<CardGameData>();
            m_Gametype = gameType;
            m_EndOfGameConfig = endOfGameConfig;
            cardGame.RoundCompleteState.onComplete += RealGameRoundComplete;
            cardGame.PostBiddingState.onComplete += RealGamePostBiddingComplete;
            cardGame.ResumeState.onComplete += RealGamePostBiddingComplete;
        }

        public void DeterminePlay(TrickPlayer realPlayer, int minSimulation, Action<Node> callBack)
        {
            StartCoroutine(WaitSumary(realPlayer, minSimulation, callBack));
        }

        /// <summary>
        /// Waits in three steps: until Fire has started the search, until rootNode has a child for
        /// every card the real player may play, then until rootNode reaches minSimulation visits.
        /// The last wait is skipped once rootNode passes Node.Limit or is ended. The callback gets
        /// rootNode as it stands at that moment, through Loom.QueueOnMainThread.
        /// </summary>
        private IEnumerator WaitSumary(TrickPlayer realPlayer, int minSimulation, Action<Node> callBack)
        {
            while (!_isRunning)
            {
                yield return null;
            }     

            while (true)
            {
                bool allReady = true;
                foreach (Card card in realPlayer.GetPlayableCards())
                {
                    if (!rootNode.Contains(card))
                    {
                        allReady = false;
                        break;
                    }
                }
                if (allReady)
                {
                    break;
                }
                else
                {
                    yield return null;
                }
            }

            // Example: with minSimulation 500 and 320 visits this keeps waiting; at 2001 visits
            // IsLimited ends the wait whatever minSimulation is.
            while (!rootNode.IsLimited && (rootNode.visits < minSimulation && !rootNode.IsEnded))
            {
                yield return null;
            }

            Node nodeSumary = rootNode;

            Loom.QueueOnMainThread(() => {
                callBack(nodeSumary);
            });
        }

        /// <summary>
        /// Subscribes to the real players and builds a fresh simulated game with one UCBController
        /// per seat. It then starts a new tree from NodePool, snapshots the real game, and runs the
        /// search either as a coroutine or through Loom.RunAsync depending on _runOnMainThread.
        /// </summary>
        private void Fire()
        {
            for (int i = 0; i < m_RealCardGame.Players.Count; i++)
            {
                m_RealCardGame.Players[i].onCardPlayed += RealPlayerPlayedCard;
                m_RealCardGame.Players[i].onInputRequired += RealPlayerInputRequerd;
            }

            m_SimulationCardGame = new CardGameManager();

            m_SimulationCardGame.SetupSimulationConfig(m_CardGameData, m_CardGameData.gameTypes[m_Gametype], m_EndOfGameConfig, m_Gametype);

            for (int i = 0; i < m_SimulationCardGame.Players.Count; i++)
            {
                UCBController ai = new UCBController(m_SimulationCardGame);
                // The simulated game bids through the real game's BidManager; the assignment
                // repeats for each seat with the same value.
                m_SimulationCardGame.BidManager = m_RealCardGame.BidManager;
                ai.SetPlayer(m_SimulationCardGame.Players[i]);
                m_VirtualControllers[i] = ai;

                m_SimulationCardGame.Players[i].onCardPlayed += SimulationPlayedCard;
            }

            // Plain assignment replaces any existing round-complete handler, leaving
            // SimulationRoundComplete as the only one.
            m_SimulationCardGame.RoundCompleteState.onComplete = SimulationRoundComplete;

            // Simulated rounds go from setup straight into play; SimulationSetupComplete loads
            // team types and scores at that step.
            m_SimulationCardGame.SetupState.NextState = new NextState(m_SimulationCardGame.PlayingState);
            m_SimulationCardGame.SetupState.onComplete += SimulationSetupComplete;

            m_SimulationCardGame.RoundData = new RoundData();

            originNode = rootNode = NodePool.GetNode(null, null);
            activeNode = rootNode;

            // Drops any real play recorded earlier so RealPlayerInputRequerd cannot advance the
            // new root with it.
            nextCard = null;

            _isRunning = true;

            simulationArgument = new SimulationArgument();
            simulationArgument.Copy(m_RealCardGame);

            if (_runOnMainThread)
            {
                StartCoroutine(Simulation());
            }
            else
            {
                SimulationOnThread();
            }

            StartCoroutine(Count());

        }

        /// <summary>
        /// Example: visits go from 1000 to 1600 over 0.5 s, so _simulationPerSec becomes 1200.
        /// </summary>
        private IEnumerator Count()
        {
            
            // Ends once the search stops, so each Fire keeps a single counter.
            while (_isRunning)
            {
                int lastSimulationCount = _totalSimulation;
                float lastTime = Time.realtimeSinceStartup;
                yield return new WaitForSeconds(0.5f);
                if (rootNode != null)
                    _totalSimulation = originNode.visits;
                float timeSpan = Time.realtimeSinceStartup - lastTime;
                int simulationCount = _totalSimulation - lastSimulationCount;
                _simulationPerSec = Mathf.RoundToInt(simulationCount / timeSpan);
            }
            
        }
        [SerializeField]
        private bool _runOnMainThread;

        /// <summary>
        /// While the root is under Node.Limit, runs up to mumberSimulationPerFrame simulations a
        /// frame; past the limit it only yields. It ends when stopped or when rootNode is ended.
        /// iBreak calls Debug.Break after each batch.
        /// </summary>
        private IEnumerator Simulation()
        {
            while (true)
            {
                
                if (!rootNode.IsLimited)
                {
                    for (int i = 0; i < mumberSimulationPerFrame; i++)
                    {
                        if (!_isRunning)
                        {
                            break;
                        }
                        StartSimulation();
                    }

                    if(iBreak)
                    {
                        Debug.Break();
                    }
                }

                if (!_isRunning || rootNode.IsEnded)
                {
                    Debug.Log("Simulation Stop");
                    yield break;
                }
                yield return null;
            }
        }
        public bool iBreak;

        /// <summary>
        /// The loop passed to Loom.RunAsync exits when the component reads as null, when the search
        /// stops, after an exception that it logs through the main-thread queue, or once rootNode
        /// is ended. Past Node.Limit it sleeps 200 ms between checks instead of simulating.
        /// </summary>
        void SimulationOnThread()
        {
            _isThreading = true;
            Loom.RunAsync(() =>
            {
                while (true)
                {
                    if(this == null)
                    {
                        break;
                    }

                    if (!_isRunning)
                    {
                        break;
                    }

                    if (!rootNode.IsLimited)
                    {
                        try
                        {
                            StartSimulation();
                        }
                        catch(Exception e)
                        {
                            Loom.QueueOnMainThread(() => {
                                Debug.LogException(e);
                            });
                            break;
                        }

                        if (rootNode.IsEnded)
                        {
                            break;
                        }
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }
                }

                // Clearing _isThreading here is what lets WaitStopThreading start the next Fire,
                // so a new search waits for this loop to finish.
                Loom.QueueOnMainThread(() =>
                {
                    _isThreading = false;
                });
                
            });
        }

        /// <summary>
        /// The reset runs under thisLock so RealPlayerInputRequerd cannot swap rootNode or
        /// simulationArgument midway; StartGame and Unpause run after the lock is released.
        /// </summary>
        public void StartSimulation()
        {
            lock (thisLock)
            {
                // After a real play has moved rootNode down, this releases the old root's other
                // children to NodePool, keeping only the branch still in use.
                rootNode.RemoveSiblings();
                activeNode = rootNode;


                // Cards go back to the deck and team scores are reset before Fill, so each
                // simulation starts from the snapshot alone.
                m_SimulationCardGame.Dealer.ReturnAllCardsToDeck(m_SimulationCardGame);
                for (int i = 0; i < m_SimulationCardGame.Players.Count; ++i)
                {
                    TrickPlayer p = m_SimulationCardGame.GetPlayerAtIndex(i);
                    if (p.Team != null)
                    {
                        p.Team.ResetScore();
                    }
                }
                simulationArgument.Fill(m_SimulationCardGame);
                for (int i = 0; i < m_SimulationCardGame.Players.Count; i++)
                {
                    m_VirtualControllers[i].activeNode = activeNode;
                    m_VirtualControllers[i].rootNode = rootNode;
                }
            }
            m_SimulationCardGame.StartGame();

            m_SimulationCardGame.Unpause();
        }


        /// <summary>
        /// Copies each seat's team type from the real game and seeds its score with the real
        /// round's current score, so the simulation continues the round in progress.
        /// </summary>
        private void SimulationSetupComplete()
        {
            
            for (int i = 0; i < m_SimulationCardGame.Players.Count; i++)
            {
                TrickPlayer player = m_SimulationCardGame.GetPlayerAtIndex(i);

                player.Team.teamType = m_RealCardGame.GetPlayerAtIndex(player.GetIndex()).Team.teamType;

                player.Team.AddScore(m_RealCardGame.RoundScore.GetCurrentRoundScore(m_RealCardGame.GetPlayerAtIndex(player.GetIndex()).Team, m_RealCardGame), Team.ScoreType.TRICK_WON);
            }
        }

        /// <summary>
        /// Ranks seats by final total (round total plus team score), highest first, with ties
        /// sharing a rank. Example: totals 5, 3, 5, 8 give the distinct list [8, 5, 3] and ranks 2,
        /// 3, 2, 1.
        /// </summary>
        private void SimulationRoundComplete()
        {

            _ranks.Clear();
            _scores.Clear();
            for (int i = 0; i < m_SimulationCardGame.Players.Count; ++i)
            {
                TrickPlayer player = m_SimulationCardGame.GetPlayerAtIndex(i);
                int score = m_SimulationCardGame.RoundScore.GetTotalScore(player.Team) + player.Team.GetScore();
                if (!_scores.Contains(score))
                {
                    _scores.Add(score);
                }
            }
            _scores = _scores.OrderByDescending(p => (p)).ToList();
            for (int i = 0; i < m_SimulationCardGame.Players.Count; ++i)
            {
                TrickPlayer player = m_SimulationCardGame.GetPlayerAtIndex(i);
                int score = m_SimulationCardGame.RoundScore.GetTotalScore(player.Team) + player.Team.GetScore();
                int rank = 0;
                for (int t = 0; t < _scores.Count; ++t)
                {
                    if (score == _scores[t])
                    {
                        rank = t + 1;
                    }
                }
                _ranks.Add(rank);
            }


            // The node reached by the last simulated play is marked ended and rewarded, and each
            // ancestor up to the top gets the same ranks and one more visit. The leaf's own visit
            // count is not increased.
            Node saveNode = activeNode;

            saveNode.Ended();
            saveNode.reward.Increase(_ranks);
            while (saveNode.parent != null)
            {
                saveNode = saveNode.parent;
                saveNode.reward.Increase(_ranks);
                saveNode.visits++;
            }

            // Pausing ends this simulated round; the next StartSimulation resets the game and
            // unpauses it.
            m_SimulationCardGame.Pause();
        }

        private Card nextCard;

        /// <summary>
        /// Follows the simulated play down the tree. A null card, or one without a child node,
        /// leaves activeNode unchanged and calls Debug.Break. Every controller then gets the
        /// current activeNode.
        /// </summary>
        private void SimulationPlayedCard(TrickPlayer player, Card card)
        {
            if (card != null && activeNode.Contains(card))
            {
                activeNode = activeNode.Child(card);
            }
            else
            {
                Debug.Break();
            }

            for (int i = 0; i < m_SimulationCardGame.Players.Count; i++)
            {
                m_VirtualControllers[i].activeNode = activeNode;
            }
        }

        /// <summary>
        /// Only records the real play; the root moves when the next real input request arrives.
        /// </summary>
        private void RealPlayerPlayedCard(TrickPlayer player, Card card)
        {
            nextCard = card;
            for (int i = 0; i < m_SimulationCardGame.Players.Count; i++)
            {
                m_VirtualControllers[i].nextCard = card;
            }
        }

        private void RealGamePostBiddingComplete()
        {
            StartCoroutine(WaitStopThreading());
        }

        private void RealGameRoundComplete()
        {
            StopSimulation();
        }

        private IEnumerator WaitStopThreading()
        {
            while (_isThreading)
            {
                yield return null;
            }
            Fire();

        }

        public void StopSimulation()
        {
            Debug.Log("Stop Simulation");
            _isRunning = false;
            for (int i = 0; i < m_RealCardGame.Players.Count; i++)
            {
                m_RealCardGame.Players[i].onCardPlayed -= RealPlayerPlayedCard;
                m_RealCardGame.Players[i].onInputRequired -= RealPlayerInputRequerd;
            }
            nextCard = null;
        }
        private object thisLock = new object();

        /// <summary>
        /// With a real play pending, copies the real game now. On a Loom.RunAsync task under
        /// thisLock, it moves rootNode to that card's child and installs the copy as
        /// simulationArgument. Child throws if the card has no node yet.
        /// </summary>
        private void RealPlayerInputRequerd(TrickPlayer.InputType inputType)
        {
            if (nextCard != null)
            {

                Card card = nextCard;
                SimulationArgument arg = new SimulationArgument();
                arg.Copy(m_RealCardGame);
                Loom.RunAsync(() =>
                {
                    lock (thisLock)
                    {
                        rootNode = rootNode.Child(card);
                        simulationArgument = arg;
                    }
                });
            }
        }

        private void OnDestroy()
        {
            // Clears the shared NodePool when this component is destroyed.
            NodePool.Clear();
        }


    }
}
