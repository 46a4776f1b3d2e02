/*
 * Sits on each pooled instance and holds its pool state: the owning manager, an in-use flag and a
 * snapshot of its transform. The manager calls OnPoolElementActivation and
 * OnPoolElementDeactivation through SendMessage when it hands the instance out or takes it back.
 * Activation takes the snapshot before the manager moves the object to its requested place, and
 * deactivation restores it. Activation and deactivation also reset physics, line, particle and
 * trail state. DestroyObjectInTime returns the element to its pool after a delay instead of
 * destroying it.
 */
using UnityEngine;
using System.Collections;

namespace LanvaTia.App.Core
{
    public class GameObjectPoolElement : MonoBehaviour
    {
        private GameObjectPoolManager m_ObjectPoolManager;
        /// <summary>
        /// True while the element is handed out; the manager looks for elements where this is false
        /// when it needs a free one.
        /// </summary>
        private bool m_PoolObjectActivation;

        private Vector3 positionTemp;
        private Quaternion rotationTemp;
        private Vector3 scaleTemp;
        private Rigidbody rigidBody;
        private LineRenderer lineRenderer;
        private TrailRenderer trailRenderer;
        /// <summary>
        /// The trail duration read in Awake; activation and resetTrail restore the trail to this
        /// value.
        /// </summary>
        private float trailTemp;
        /// <summary>
        /// Handle of the pending delayed return, or null when none is pending; it prevents a second
        /// timer from being scheduled.
        /// </summary>
        private IEnumerator m_DestroyAfterTime;


        /// <summary>
        /// Caches components once; the transform snapshot taken here is replaced on every
        /// activation.
        /// </summary>
        void Awake()
        {
            scaleTemp = transform.localScale;
            positionTemp = transform.position;
            rotationTemp = transform.rotation;

            rigidBody = GetComponent<Rigidbody>();
            lineRenderer = GetComponent<LineRenderer>();
            trailRenderer = GetComponent<TrailRenderer>();

            if (trailRenderer)
            {
                trailTemp = trailRenderer.time;
            }
        }

        public virtual void OnDestroyed()
        {

        }

        public void ReturnInstanceToPool()
        {
            // Needs SetPoolManager to have been called first; the pool does this for every element
            // it creates.
            m_ObjectPoolManager.ReturnInstance(this);
        }

        public bool GetPoolObjectActivation()
        {
            return m_PoolObjectActivation;
        }

        public void SetPoolObjectActivation(bool b)
        {
            m_PoolObjectActivation = b;
        }

        public void SetPoolManager(GameObjectPoolManager objectPoolManager)
        {
            m_ObjectPoolManager = objectPoolManager;
        }

        public void OnPoolElementActivation()
        {
            // A delayed return left over from an earlier use is cancelled, so it cannot send the
            // reused instance back early.
            if(m_DestroyAfterTime != null)
            {
                StopCoroutine(m_DestroyAfterTime);
                m_DestroyAfterTime = null;
            }
            if (GetComponent<Renderer>())
            {
                GetComponent<Renderer>().enabled = true;
            }

            // The manager sends the activation message after it unparents the object but before it
            // sets position, rotation and scale, so this snapshot is the pre-placement transform.
            scaleTemp = transform.localScale;
            positionTemp = transform.position;
            rotationTemp = transform.rotation;

            if (rigidBody)
            {
                rigidBody.velocity = Vector3.zero;
                rigidBody.angularVelocity = Vector3.zero;
            }

            if (lineRenderer)
            {
                lineRenderer.SetPosition(0, transform.position);
                lineRenderer.SetPosition(1, transform.position);
            }

            if (GetComponent<ParticleSystem>())
            {
                GetComponent<ParticleSystem>().Play();
            }

            if (trailRenderer)
            {
                trailRenderer.time = trailTemp;
            }

            // Started on every activation; when there is no TrailRenderer, the coroutine ends at
            // once.
            StartCoroutine(resetTrail());
        }

        public void OnPoolElementDeactivation()
        {
            if (m_DestroyAfterTime != null)
            {
                StopCoroutine(m_DestroyAfterTime);
                m_DestroyAfterTime = null;
            }

            // Puts back the snapshot taken at the last activation, or the one from Awake if the
            // element was never activated.
            transform.localScale = scaleTemp;
            transform.position = positionTemp;
            transform.rotation = rotationTemp;

            if (rigidBody)
            {
                rigidBody.velocity = Vector3.zero;
                rigidBody.angularVelocity = Vector3.zero;
            }

            if (lineRenderer)
            {
                lineRenderer.SetPosition(0, transform.position);
                lineRenderer.SetPosition(1, transform.position);
            }

            if (GetComponent<ParticleSystem>())
            {
                GetComponent<ParticleSystem>().Stop();
            }

            if (trailRenderer)
            {
                // Zero time plus Clear removes the trail drawn while the element was in use.
                trailRenderer.time = 0;
                trailRenderer.Clear();
            }


        }

        IEnumerator resetTrail()
        {
            if (trailRenderer)
            {
                // For 0.01 seconds the trail time is the negative of its current value, then it
                // goes back to the duration captured in Awake.
                trailRenderer.time = -trailRenderer.time;
                yield return new WaitForSeconds(0.01f);
                trailRenderer.time = trailTemp;
            }
        }

        private IEnumerator DestroyAfterTime(float time)
        {
            yield return new WaitForSeconds(time);
            ReturnInstanceToPool();
            m_DestroyAfterTime = null;
        }

        public void DestroyObjectInTime(float time)
        {
            // While a timer is pending, further calls are ignored, even with a shorter time; the
            // first delay wins.
            if (m_DestroyAfterTime != null)
                return;

            m_DestroyAfterTime = DestroyAfterTime(time);
            StartCoroutine(m_DestroyAfterTime);
        }
    }
}
