/*
 * Turns a steadily rising time into a sawtooth. The value counts up, then down, over a window of
 * m_fTimeOffsetPendulum seconds, and the window restarts whenever the elapsed time exceeds it.
 */
using UnityEngine;

public class CTIMEPENDULUM
{
    public static readonly float DEFAULT_TIMENOISEOFFSET = 10;

    private float m_fTimenoisePoint = 0;
    private float m_fTimeOffsetPendulum = DEFAULT_TIMENOISEOFFSET;
    private bool m_bIncreaseFactorNoiseSequencial = true;

    public void	InitTIMENOISE(float fTimenoisePointInit, float fTimeNoiseOffset)
    {
        m_fTimenoisePoint = fTimenoisePointInit;
        m_fTimeOffsetPendulum = fTimeNoiseOffset;
    }

    public float GetTimeCurrentNoise(float fTimecurr)
    {
        float	fTimecurrsub = fTimecurr - m_fTimenoisePoint;
        // Elapsed time is taken before the reset, so the flip frame still uses it: with offset 10
        // and elapsed 10.5, the direction turns down and 10 - 10.5 = -0.5 is returned.
        if(fTimecurrsub > m_fTimeOffsetPendulum)
        {
            m_bIncreaseFactorNoiseSequencial = !m_bIncreaseFactorNoiseSequencial;
            m_fTimenoisePoint = fTimecurr;
        }

        float	fOutputNoiseTime = 0;
        if(true == m_bIncreaseFactorNoiseSequencial)
        {
            fOutputNoiseTime = fTimecurrsub;
        }
        else
        {
            // Time loop again
            fOutputNoiseTime = m_fTimeOffsetPendulum - fTimecurrsub;
        }
        return fOutputNoiseTime;
    }

    ~CTIMEPENDULUM()
    {
    }
}
