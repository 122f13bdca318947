/*
 * Draws one bar per registered core as a particle of the attached legacy ParticleEmitter, where
 * particle i mirrors entry i of coreList. AddHPBar adds one particle and one entry, then rewrites
 * every particle at once. Update rewrites them each frame while the debug display flag is on. Each
 * particle carries the health ratio in red and the shield ratio in green, and Update also sets the
 * material's _HpRatio. Entries whose core is gone or has no health left are dropped, and surplus
 * particles are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCoreHPBarEmitter : MonoBehaviour // Paticle을 그림으로 판단하면 된다. 
{
    [SerializeField]
    private List<CoreHPStruct> coreList;

    private ParticleEmitter PE;
    
    private Material mat;
    private ParticleRenderer pRenderer;

    /// <summary>
    /// Searches the scene on every read, destroys the GameObjects of all emitters found after the
    /// first, and returns the first; with none in the scene the empty array makes instance[0]
    /// throw.
    /// </summary>
    public static CCoreHPBarEmitter CoreHpBarEmitter
    {
        get
        {
            CCoreHPBarEmitter[] instance = FindObjectsOfType(typeof(CCoreHPBarEmitter)) as CCoreHPBarEmitter[];

            if (instance.Length > 1)
            {
                for (int i = 1; i < instance.Length; i++)
                {
                    Destroy(instance[i].gameObject);
                }
            }
            return instance[0];
        }
    }

    public void AddHPBar(CoreBase core, Vector3 pos, float size)
    {
        // The first call binds the component's particleEmitter, clears leftover particles and
        // creates the list, so particle slots and list entries start out aligned at zero.
        if (PE == null)
        {
            PE = particleEmitter;
            PE.ClearParticles(); // 초기화 시켜야 particle gameobject가 파괴된다.
            coreList = new List<CoreHPStruct>();
        }
        // Emits one invisible particle (zero size, lifetime 1, clear colour), so the particle
        // count grows by one for each added bar.
        PE.Emit(new Vector3(-99999f, -99999f, -99999f), Vector3.zero, 0, 1f, Color.clear);

        CoreHPStruct hp;
        hp.core = core;
        hp.pos = pos;
        hp.size = size;
        coreList.Add(hp);

        int i;
        Particle[] alives = PE.particles;

        for (i = 0; i < coreList.Count; i++)
        {
            // Removing an entry and stepping i back keeps the loop on the entry that slid into
            // slot i.
            if (coreList[i].core == null || coreList[i].core.hp <= 0f) // destroy!
            {
                coreList.RemoveAt(i);
                i--;
            }
            else
            {
                float rate = 0f;
                float shieldrate = 0f;

                rate = (coreList[i].core.hp) / coreList[i].core.MaxHP;
                shieldrate = coreList[i].core.Shield / coreList[i].core.MaxShield;
                // Example: hp 30 of MaxHP 120 and Shield 10 of MaxShield 40 give the colour (0.25,
                // 0.25, 1, 1).
                alives[i].color = new Color(rate, shieldrate, 1f, 1f);

                alives[i].position = coreList[i].core.transform.position + coreList[i].pos;

                alives[i].size = coreList[i].size;
            }
        }

        // i now equals the number of entries left; every particle past it gets a clear colour,
        // zero size and a position of -99999 on each axis, so it draws nothing.
        for (; i < alives.Length; i++)
        {
            alives[i].color = Color.clear;
            alives[i].position = new Vector3(-99999f, -99999f, -99999f);
            alives[i].size = 0f;
        }

        // Particle is a struct and the array is a copy, so the edited array must be written back
        // for the changes to show.
        PE.particles = alives;
    }

    public void Update()									// (병목 수 가중치) * O(n)
    {
        if (!PE)	// 컴포넌트가 삭제되면 null이 된다.
        {
            return;
        }

        // The renderer and material are fetched once; reading .material gives this object its own
        // material instance, which OnDestroy destroys.
        if (!pRenderer)
        {
            pRenderer = GetComponent<ParticleRenderer>();
            mat = pRenderer.material;
        }

        // Bars draw only while ShowDebugInfo is set; otherwise the particles are left untouched
        // this frame.
        pRenderer.enabled = GameContext.GetInstance.ShowDebugInfo;
        if (!pRenderer.enabled)
        {
            return;
        }

        int i;
        Particle[] alives = PE.particles;
        
        for (i = 0; i < coreList.Count; i++)
        {
            if (coreList[i].core == null || coreList[i].core.hp <= 0f)
            {
                coreList.RemoveAt(i);
                i--;
                continue;
            }

            // Inactive cores keep whatever particle data was written for them last.
            if (coreList[i].core.CoreActive)
            {
                float rate = 0f;
                float shieldrate = 0f;

                rate = coreList[i].core.hp / coreList[i].core.MaxHP;

                // Cores with no maximum shield keep a shield ratio of 0 instead of dividing by
                // zero.
                if (coreList[i].core.MaxShield > 0f)
                {
                    shieldrate = coreList[i].core.Shield / coreList[i].core.MaxShield;
                }

                alives[i].color = new Color(rate, shieldrate, 1f, 1f);

                alives[i].position = coreList[i].core.transform.position + coreList[i].pos;
                alives[i].size = coreList[i].size;

                if (coreList[i].core.Shield < 1f)
                {
                    // _HpRatio is one value for the whole material, so after the loop it holds the
                    // rate of the last active core whose shield is below 1.
                    mat.SetFloat("_HpRatio", rate);
                }
            }
        }

        for (; i < alives.Length; i++)
        {
            alives[i].color = Color.clear;
            alives[i].position = new Vector3(-99999f, -99999f, -99999f);
            alives[i].size = 0f;
        }

        PE.particles = alives;
    }

    /// <summary>
    /// Destroys the material instance taken in Update.
    /// </summary>
    private void OnDestroy()
    {
        if (mat)
        {
            Destroy(mat);
        }
    }
}
