/*
 * Keeps legacy world-space particles consistent with the object's scale: Update stores particle
 * positions divided by the current lossy scale around the object, and OnWillRenderObject hands
 * each material the centre, scale and camera matrices for drawing. Start switches on the
 * PARTICLE_SCALER shader keyword and seeds the last position and scale that Update reads on its
 * next frame. The static helpers add the component or toggle emission on a root and its direct
 * children.
 */
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    private Vector3 m_LastPos;
    private Vector3 m_LastScale;

    void Start()
    {
        m_LastPos = transform.position;
        // Scale one means the first frame leaves stored positions as they are before dividing by
        // the current scale.
        m_LastScale = Vector3.one;

        ParticleRenderer r = GetComponent<ParticleRenderer>();

        if (r != null)
        {
            foreach (Material m in r.materials)
            {
                m.EnableKeyword("PARTICLE_SCALER");
            }
        }
    }

    void Update()
    {
        ParticleEmitter p = GetComponent<ParticleEmitter>();
        if (p.useWorldSpace)
        {
            // Skipped while any axis is zero, since the step below divides by each axis.
            if (transform.lossyScale.x != 0 && transform.lossyScale.y != 0 && transform.lossyScale.z != 0)
            {
                Particle[] pl = p.particles;
                for (int i = 0; i < pl.Length; ++i)
                {
                    // Particles that existed last frame are first multiplied back to full size
                    // around the old position; newly emitted ones still have full energy and are
                    // skipped.
                    if (pl[i].energy < pl[i].startEnergy)
                    {
                        // Each axis is scaled by the matching axis of m_LastScale.
                        pl[i].position = m_LastPos + Vector3.Scale((pl[i].position - m_LastPos), new Vector3(m_LastScale.x, m_LastScale.y, m_LastScale.z));
                    }
                    // Each particle's offset from the object is then divided by the current scale.
                    // Example: lossy x scale 2 turns a 4-unit offset into 2; each axis is divided
                    // by its own scale.
                    pl[i].position = transform.position + Vector3.Scale((pl[i].position - transform.position), new Vector3(1 / transform.lossyScale.x, 1 / transform.lossyScale.y, 1 / transform.lossyScale.z));
                }
                // Edits take effect only once the array is written back.
                p.particles = pl;
                m_LastPos = transform.position;
                m_LastScale = transform.lossyScale;
            }
        }
    }

    void OnWillRenderObject()
    {
        ParticleRenderer r = GetComponent<ParticleRenderer>();

        foreach (Material m in r.materials)
        {
            m.SetVector("_Center", transform.position);
            m.SetVector("_Scaling", transform.lossyScale);
            m.SetMatrix("_Camera", Camera.current.worldToCameraMatrix);
            m.SetMatrix("_CameraInv", Camera.current.worldToCameraMatrix.inverse);
        }
    }
    //***设置这个组件在粒子发射器上
    public static void AddParticleScaler(GameObject res)
    {
        if (res.GetComponent<ParticleEmitter>() != null)
        {
            if (res.GetComponent<ParticleScaler>() == null)
            {
                res.AddComponent<ParticleScaler>();
            }
        }
        // Only direct children are visited; grandchildren are not.
        int nChildCount = res.transform.childCount;
        for (int i = 0; i < nChildCount; ++i)
        {
            Transform child = res.transform.GetChild(i);
            if (child.GetComponent<ParticleEmitter>() != null)
            {
                if (child.gameObject.GetComponent<ParticleScaler>() == null)
                {
                    child.gameObject.AddComponent<ParticleScaler>();
                }

            }
        }
    }
    //***控制粒子的开关
    public static void SetParticleEmit(GameObject res, bool bEmit)
    {
        // A null object is ignored; as in AddParticleScaler, only the root and its direct children
        // change.
        if (res != null)
        {
            if (res.GetComponent<ParticleEmitter>() != null)
            {
                res.GetComponent<ParticleEmitter>().emit = bEmit;
            }
            int nChildCount = res.transform.childCount;
            for (int i = 0; i < nChildCount; ++i)
            {
                Transform child = res.transform.GetChild(i);
                if (child.GetComponent<ParticleEmitter>() != null)
                {
                    child.GetComponent<ParticleEmitter>().emit = bEmit;
                }
            }
        }
    }
}
