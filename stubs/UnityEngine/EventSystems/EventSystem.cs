// Stand-in for UnityEngine.EventSystems.EventSystem, UIBehaviour, the input modules and raycasters. There is no
// pointer device: a host sends taps with EventSystem.SimulateTap (stand-in only), which runs the press, release and
// click sequence that the engine's input module runs for a touch on that object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void Reset() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public partial class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private int m_DragThreshold = 10;

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set
            {
                int index = s_Systems.IndexOf(value);
                if (index >= 0)
                {
                    s_Systems.RemoveAt(index);
                    s_Systems.Insert(0, value);
                }
            }
        }

        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }
        public GameObject lastSelectedGameObject { get; private set; }

        public BaseInputModule currentInputModule
        {
            get
            {
                foreach (BaseInputModule m in GetComponents<BaseInputModule>())
                {
                    if (m.isActiveAndEnabled) return m;
                }
                return null;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
            if (m_FirstSelected != null && m_CurrentSelected == null) SetSelectedGameObject(m_FirstSelected);
        }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                lastSelectedGameObject = m_CurrentSelected;
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        // Stand-in only: does what a tap (touch down and up, not moving) on target does: pointer enter, down (up the
        // parents to the first handler), initialize-potential-drag, up, click (when the click handler is the one
        // pressed), exit. Objects that are inactive or under a CanvasGroup that blocks no raycasts are not hit.
        // Returns true when some handler received the press or the click.
        public static bool SimulateTap(GameObject target)
        {
            // Only activity and CanvasGroups decide a hit here; the engine's raycasters also need
            // something under the pointer to hit, such as a graphic set as a raycast target or a
            // collider.
            if (target == null || !target.activeInHierarchy || !ReceivesRaycasts(target)) return false;
            EventSystem es = current;
            PointerEventData data = new PointerEventData(es);
            Camera cam = Camera.main;
            RaycastResult hit = new RaycastResult
            {
                gameObject = target,
                module = RaycasterFor(target),
                worldPosition = target.transform.position,
                screenPosition = cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : Vector2.zero
            };
            data.position = hit.screenPosition;
            data.pressPosition = hit.screenPosition;
            data.pointerCurrentRaycast = hit;
            data.pointerPressRaycast = hit;
            data.button = PointerEventData.InputButton.Left;
            data.eligibleForClick = true;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;

            List<GameObject> entered = new List<GameObject>();
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                entered.Add(t.gameObject);
                data.hovered.Add(t.gameObject);
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
            data.pointerEnter = target;

            // Unlike the engine's touch press, this sequence leaves the selection alone; the input
            // module deselects the current object when the pressed object has a different select
            // handler.
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (pressed == null) pressed = clickHandler;
            data.pointerPress = pressed;
            data.rawPointerPress = target;
            data.pointerClick = clickHandler;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);

            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            bool clicked = false;
            GameObject upHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerClick != null && data.pointerClick == upHandler && data.eligibleForClick)
            {
                clicked = ExecuteEvents.Execute(data.pointerClick, data, ExecuteEvents.pointerClickHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.pointerClick = null;
            data.pointerDrag = null;

            foreach (GameObject g in entered)
            {
                if (g != null) ExecuteEvents.Execute(g, data, ExecuteEvents.pointerExitHandler);
            }
            data.hovered.Clear();
            data.pointerEnter = null;
            return clicked || pressed != null;
        }

        private static bool ReceivesRaycasts(GameObject target)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) return true;
                }
            }
            return true;
        }

        private static BaseRaycaster RaycasterFor(GameObject target)
        {
            BaseRaycaster r = target.GetComponentInParent<BaseRaycaster>();
            if (r != null) return r;
            foreach (Object o in Object.FindObjectsOfType(typeof(BaseRaycaster))) return (BaseRaycaster)o;
            return null;
        }

        public override string ToString() { return "EventSystem " + name + " selected: " + m_CurrentSelected; }
    }

    public abstract partial class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public abstract void Process();
        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
    }

    public abstract partial class PointerInputModule : BaseInputModule
    {
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(eventSystem) { pointerId = id };
                m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }

        protected PointerEventData GetTouchPointerEventData(Touch input, out bool pressed, out bool released)
        {
            PointerEventData data;
            bool created = GetPointerData(input.fingerId, out data, true);
            data.Reset();
            pressed = created || input.phase == TouchPhase.Began;
            released = input.phase == TouchPhase.Canceled || input.phase == TouchPhase.Ended;
            data.delta = created ? Vector2.zero : input.position - data.position;
            // Unlike Unity's version, no raycast is run from the touch position here, so
            // pointerCurrentRaycast and pointerEnter are not updated by this call.
            data.position = input.position;
            data.button = PointerEventData.InputButton.Left;
            return data;
        }

        protected PointerEventData GetLastPointerEventData(int id)
        {
            PointerEventData data;
            GetPointerData(id, out data, false);
            return data;
        }

        public override bool IsPointerOverGameObject(int pointerId)
        {
            PointerEventData last = GetLastPointerEventData(pointerId);
            return last != null && last.pointerEnter != null;
        }
    }

    public partial class StandaloneInputModule : PointerInputModule
    {
        /// <summary>
        /// Does nothing here; in Unity it reads the mouse, touches and navigation keys each update
        /// and sends the pointer and selection events, which here only SimulateTap sends.
        /// </summary>
        public override void Process() { }
    }

    [Obsolete("TouchInputModule is no longer required as Touch Input is now handled in StandaloneInputModule.")]
    public partial class TouchInputModule : PointerInputModule
    {
        /// <summary>
        /// Empty here as well, so this module sends no events; in Unity it processes touches and
        /// the mouse each update.
        /// </summary>
        public override void Process() { }
    }

    public abstract partial class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public override string ToString() { return "Name: " + gameObject + "\neventCamera: " + eventCamera; }
    }
}
