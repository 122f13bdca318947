/*
 * Tracks a shield alpha that ShieldAttack raises and Update lowers, and GetAlpha never reports it
 * below 0.2. The owner must call Update itself, since this class is not a MonoBehaviour.
 */
using UnityEngine;

public class UnitDamageShield {

    public float shieldSize = 1.0f;
    public float ShieldDestroyTime = 0.2f;
    [HideInInspector]
    public float UnitDamage = 0.0f;
    float alphaValue = 0.2f;
    float riseValue;
    float fallValue;

    void Start()
    {
    
    }

    public void Update()
    {
        if (alphaValue > 0.2f)
        {
            alphaValue -= Time.deltaTime * fallValue;
        }
    }
    /// <summary>
    /// Must be called before the other methods, because riseValue and fallValue start at zero.
    /// Towers 211, 212, 223 and 224 rise by 60 and fall by 14.5 per second of frame time.
    /// </summary>
    public void SetTowerAlphaSpeed(int towerid)
    {
        if (towerid == 211 || towerid == 212 ||towerid == 223 ||towerid == 224)
        {
            riseValue = 60;
            fallValue = 14.5f;
        }
        else
        {
            riseValue = 100;
            fallValue = 0.8f;
        }
    }
    public void ShieldAttack(float ratevalue)
    {
        if (alphaValue <= ratevalue)
        {
            alphaValue += Time.deltaTime * riseValue;
            return;
        }
        return;
    }
    public float GetAlpha()
    {
        return Mathf.Max(0.2f, alphaValue);
    }

   
}
