// Stand-in for PlayMaker's PlayMakerFSM component: a MonoBehaviour that holds an Fsm, starts it in Start() and runs
// the active state's OnUpdate from Update(). When a Zenject container injects the component (a scene's context, or
// InjectGameObject), it also injects the FSM's actions.
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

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

    // Actions are plain objects that the container does not find by itself; the game's actions take [Inject] fields.
    [Inject]
    private void InjectActions(DiContainer container)
    {
        foreach (FsmStateAction action in Fsm.Actions) container.Inject(action);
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
