/*
 * Shows core HP on a Scaleform widget. Init hands over the bar clip and the text clip and captures
 * the stage. After that, Update reads HP and shield totals from CorePool every half second and
 * pushes a value to SetHPState and to the text field. In normal mode that value is an HP
 * percentage plus a shield bonus, shown with "%". In endless mode the bar gets the HP percentage
 * and the text shows the raw HP total.
 */
using Scaleform.GFx;
using UnityEngine;

public class Clip_CoreHPState : MonoBehaviour
{
	private CStageBase m_Stage;
	/// <summary>
	/// HP total that last produced a percentage; each new reading is compared with it to decide
	/// whether the percentage is recomputed.
	/// </summary>
	private float m_LastCoreEnergy = 0;
	private Value m_uiCoreHPState;
	private Value m_uiCoreHPPoint;

	/// <summary>
	/// Turns shield points into bar percent: 50 shield points give 50 * 0.002 * 100 = 10, added on
	/// top of the HP percent, so the shown value can pass 100.
	/// </summary>
	private const float Shield_Denominator = 0.002f;

	/// <summary>
	/// Starts at 100, so the first change in HP after Init always recomputes it.
	/// </summary>
	private int nCoreHPPer = 100;
	string sCoreHPPerPoint = string.Empty;
	float m_fCoreUpdateCycle = 0f;

	public void Init(Value clip, Value textClip, bool visible)
	{
		m_uiCoreHPState = clip;
		m_uiCoreHPPoint = textClip;

		m_Stage = GameContext.GetInstance.stage;
	}

	public void Update ()
	{
		int shieldPer = 0;

		m_fCoreUpdateCycle += Time.deltaTime;

		if(m_fCoreUpdateCycle > 0.5f)
		{
			if(m_Stage != null)
			{
				if(!GameContext.GetInstance.isEndlessMode)
				{
					float fCurrentMainCoreListCurrentTotalHP = CorePool.GetInstance.GetMainCoreListCurrentTotalHP ();

					// While the percentage is 98 or more, any change recomputes it; below that,
					// changes of 0.8 HP or less are ignored. Example: a total of 450 out of a max
					// of 500 gives (int)(0.9 * 100) = 90.
					if ( fCurrentMainCoreListCurrentTotalHP != m_LastCoreEnergy && nCoreHPPer >= 98 )
					{
						float fMainCoreHPPercentage = fCurrentMainCoreListCurrentTotalHP / CorePool.GetInstance.MainCorestoalMaxHP;
						nCoreHPPer = (int)(fMainCoreHPPercentage * 100 );
						m_LastCoreEnergy = fCurrentMainCoreListCurrentTotalHP;
					}
					else if ( Mathf.Abs ( fCurrentMainCoreListCurrentTotalHP - m_LastCoreEnergy ) > 0.8f )
					{
						float fMainCoreHPPercentage = fCurrentMainCoreListCurrentTotalHP / CorePool.GetInstance.MainCorestoalMaxHP;
						nCoreHPPer = (int)(fMainCoreHPPercentage * 100);
						m_LastCoreEnergy = fCurrentMainCoreListCurrentTotalHP;
					}

					float fShieldPoint = CorePool.GetInstance.GetCoreCurrentShield();
					float fMaxShieldPoint = CorePool.GetInstance.GetCoreMaxShield();
					float fShieldPer = 0;

					if(fMaxShieldPoint > 0)
					{
						fShieldPer = fShieldPoint * Shield_Denominator * 100;
					}

					shieldPer = nCoreHPPer + (int)fShieldPer;

					if(shieldPer < 0)
					{
						shieldPer = 0;
					}

					sCoreHPPerPoint = shieldPer.ToString () + "%";
				}
				else
				{
					nCoreHPPer = (int)( CorePool.GetInstance.GetMainCoreHPPercentage() * 100.0f );
					sCoreHPPerPoint = ((int)CorePool.GetInstance.GetMainCoreListCurrentTotalHP ()).ToString();
					shieldPer = nCoreHPPer;

				}
			}

			// Only the bar clip is null-checked; Init sets both clips together.
			if(m_uiCoreHPState != null)
			{
				m_uiCoreHPState.CallAS3 ("SetHPState", shieldPer);
				m_uiCoreHPPoint.SetText ( sCoreHPPerPoint );
			}

			// The timer resets even when there is no stage or no clip, so the next attempt is
			// another half second away.
			m_fCoreUpdateCycle = 0.0f;
		}
	}

	public void RenewalResource ()
	{
		if(m_uiCoreHPState != null)
		{
			m_uiCoreHPState.CallAS3 ("SetResource", GameContext.GetInstance.gameData.Money );
		}
	}
	
	public void EnableInput(bool enable)
	{
		if(m_uiCoreHPState != null)
		{
			// SetInputEnable(boolean enable)
			m_uiCoreHPState.CallAS3 ("SetInputEnable", enable );
		}
	}
}
