/*
 * Object pool for one prefab. In Start it builds m_InitializeSize instances, one per frame. Each
 * instance is optionally injected, gets a GameObjectPoolElement, is deactivated and is parented
 * under the pool. AcquireInstantiate hands out the first free element, and returns null when none
 * is free unless growth is on. ReturnInstance deactivates only elements this pool owns. TrimPool
 * destroys the idle ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Zenject;

namespace LanvaTia.App.Core
{
    public class GameObjectPoolManager : MonoBehaviour
    {

        [Inject]
        private DiContainer _container;

        [SerializeField]
        private bool m_UseInjection = true;


        [SerializeField]
        private Boolean m_Grow = false;

        [SerializeField]
        private int m_InitializeSize = 8;

        /// <summary>
        /// Growth only happens when m_Grow is true and this is above zero; with the default of 0 an
        /// exhausted pool returns null.
        /// </summary>
        [SerializeField]
        private int m_GrowSize = 0;


        /// <summary>
        /// Applied as localScale on every acquired instance in place of the prefab's own scale.
        /// </summary>
        [SerializeField]
        private Vector3 m_Scale = new Vector3(1, 1, 1);


        [SerializeField]
        private GameObject m_PrefabType;

        /// <summary>
        /// Every element this pool created, in creation order, whether idle or in use.
        /// </summary>
        private List<GameObjectPoolElement> m_ObjectsInPool = new List<GameObjectPoolElement>();


        void Start()
        {
            // Filling is spread over frames: with the default size of 8, the first element exists
            // after one frame and all eight after eight. Acquisitions before then can return null.
            StartCoroutine(CreatePoolLazy(m_InitializeSize));
        }

        private IEnumerator CreatePoolLazy(int size)
        {

            for (int i = 0; i < size; i++)
            {
                yield return null;
                CreateElement();
            }

        }

        private void CreatePool(int size)
        {
            for (int i = 0; i < size; i++)
            {
                CreateElement();
            }


        }


        private void CreateElement()
        {
            GameObject loObjectElement = Instantiate(m_PrefabType);

            if(m_UseInjection)
            {
                // Runs before the GameObjectPoolElement lookup, so an element added below is not
                // part of the injection.
                _container.InjectGameObject(loObjectElement);
            }

            GameObjectPoolElement loGeneralObjectPoolElement = loObjectElement.GetComponent<GameObjectPoolElement>();

            if (loGeneralObjectPoolElement == null)
            {
                loGeneralObjectPoolElement = loObjectElement.AddComponent<GameObjectPoolElement>();
            }

            loGeneralObjectPoolElement.SetPoolManager(this);
            // New elements start idle, so AcquireInstantiate can hand them out.
            loGeneralObjectPoolElement.SetPoolObjectActivation(false);

            loObjectElement.SetActive(false);

            // worldPositionStays false keeps the prefab's local transform under the pool.
            loObjectElement.transform.SetParent(transform, false);

            m_ObjectsInPool.Add(loGeneralObjectPoolElement);
        }


        public void TrimPool()
        {
            // Walks backwards so RemoveAt does not shift elements that have not been checked yet;
            // elements in use are kept.
            for (int i = m_ObjectsInPool.Count - 1; i >= 0; i--)
            {
                GameObjectPoolElement loObject = m_ObjectsInPool[i];

                if (!loObject.GetPoolObjectActivation())
                {
                    Destroy(loObject.gameObject);
                    m_ObjectsInPool.RemoveAt(i);
                }
            }
        }

        public bool ReturnInstance(GameObjectPoolElement aGameObjectPoolElement)
        {
            if (aGameObjectPoolElement == null)
                return false;

            // Elements from other pools or created outside any pool give false. Returning an
            // element that is already idle gives true and deactivates it again.
            if (m_ObjectsInPool.Contains(aGameObjectPoolElement))
            {
                PrepareInstanceForDeactivation(aGameObjectPoolElement);
                return true;
            }

            return false;
        }

        public bool ReturnInstance(GameObject aGameObject)
        {
            // A GameObject without a GameObjectPoolElement yields null, which the overload above
            // turns into false.
            return ReturnInstance(aGameObject.GetComponent<GameObjectPoolElement>());
        }

        public GameObject AcquireInstantiate(Vector3 position)
        {
            return AcquireInstantiate(position, Quaternion.identity);
        }

        public GameObject AcquireInstantiate(Vector3 position, Quaternion rotation)
        {
            // Linear scan; the first idle element in creation order wins.
            foreach (GameObjectPoolElement loObject in m_ObjectsInPool)
            {
                if (!loObject.GetPoolObjectActivation())
                {
                    PrepareInstanceForActivation(loObject, position, rotation);

                    return loObject.gameObject;
                }
            }

            if (m_Grow == true)
            {
                if (m_GrowSize > 0)
                {
                    CreatePool(m_GrowSize);

                    // New elements are appended, so the last one is a fresh idle element. For
                    // example, with 8 busy and m_GrowSize 4, the list grows to 12, index 11 is
                    // handed out and three stay idle.
                    GameObjectPoolElement loObject = m_ObjectsInPool[m_ObjectsInPool.Count - 1];

                    PrepareInstanceForActivation(loObject, position, rotation);

                    return loObject.gameObject;
                }
            }

            return null;
        }

        private void PrepareInstanceForActivation(GameObjectPoolElement aGameObjectPoolElement, Vector3 position, Quaternion rotation)
        {
            aGameObjectPoolElement.SetPoolObjectActivation(true);
            aGameObjectPoolElement.transform.SetParent(null, false);
            aGameObjectPoolElement.gameObject.SetActive(true);
            // Sent after SetActive(true) because SendMessage does not reach inactive objects; the
            // element's hook therefore runs before the position and rotation below are set.
            aGameObjectPoolElement.gameObject.SendMessage("OnPoolElementActivation");

            aGameObjectPoolElement.transform.position = position;
            aGameObjectPoolElement.transform.rotation = rotation;

            aGameObjectPoolElement.transform.localScale = m_Scale;
        }

        private void PrepareInstanceForDeactivation(GameObjectPoolElement aGameObjectPoolElement)
        {
            aGameObjectPoolElement.SetPoolObjectActivation(false);
            aGameObjectPoolElement.transform.SetParent(transform, false);
            // Sent while the object is still active, for the same reason, before SetActive(false).
            aGameObjectPoolElement.gameObject.SendMessage("OnPoolElementDeactivation");
            aGameObjectPoolElement.gameObject.SetActive(false);
        }
    }
}
