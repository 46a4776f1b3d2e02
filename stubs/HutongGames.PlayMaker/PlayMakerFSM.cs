// Stand-in for PlayMaker's PlayMakerFSM component: a MonoBehaviour that holds an Fsm, starts it in Start() and runs
// the active state's OnUpdate from Update().
using HutongGames.PlayMaker;
using UnityEngine;

[AddComponentMenu("PlayMaker/PlayMakerFSM")]
public partial class PlayMakerFSM : MonoBehaviour
{
    [SerializeField]
    private Fsm fsm;

    public Fsm Fsm
    {
        get
        {
            if (fsm == null) fsm = new Fsm(this);
            fsm.Adopt(this);
            return fsm;
        }
    }

    public FsmVariables FsmVariables
    {
        get { return Fsm.Variables; }
    }

    public string FsmName
    {
        get { return Fsm.Name; }
        set { Fsm.Name = value; }
    }

    public string ActiveStateName
    {
        get { return Fsm.ActiveStateName; }
    }

    /// <summary>Sends the event to this FSM at once (see Fsm.Event).</summary>
    public void SendEvent(string eventName)
    {
        Fsm.Event(eventName);
    }

    // Host helpers, the same as on Fsm.
    public FsmState AddState(string stateName, params FsmStateAction[] actions)
    {
        return Fsm.AddState(stateName, actions);
    }

    public void AddTransition(string stateName, string eventName, string toState)
    {
        Fsm.AddTransition(stateName, eventName, toState);
    }

    public void AddGlobalTransition(string eventName, string toState)
    {
        Fsm.AddGlobalTransition(eventName, toState);
    }

    private void Awake()
    {
        Fsm.Adopt(this);
    }

    private void Start()
    {
        Fsm.Start();
    }

    private void Update()
    {
        Fsm.Update();
    }

    private void OnDestroy()
    {
        if (fsm != null) fsm.Stop();
    }
}
