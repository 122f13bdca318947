/*
 * Base card clip that holds a CardBase and places itself relative to its parent plate's first-card
 * coordinates. On the first Update after its Flash clip exists, it calls InvokeCardInfo once and
 * applies the stored position again; subclasses override InvokeCardInfo.
 */
using Scaleform.GFx;
using UnityEngine;

public class Clip_Card : UIClip
{
    public GameObject parentObj;

    public int x;
    public int y;

    public CardBase m_cardBase;

	//내부변수
	private Clip_CardBasePlate parentBasePlate;
	private bool infoAlreadySet = false;
		
	public override void OnDestroy()
	{
		base.OnDestroy();
		m_cardBase = null;        	
	}

	public void SetCardIdx( uint idx )
	{
		m_cardBase.cardID = idx;
	}

	public uint GetCardIdx()
	{
		return m_cardBase.cardID;
	}

	public void SetPosition(int offsetX, int offsetY)
	{		
		// parentObj must carry a Clip_CardBasePlate before this is called.
		parentBasePlate = parentObj.GetComponent<Clip_CardBasePlate>();

		// Example: with firstcardx 10 and offsetX 120, x becomes 130.
		x = parentBasePlate.firstcardx + offsetX;
		y = parentBasePlate.firstcardy + offsetY;

        position = new Vector3(x, y, 0);
	}

	public virtual void SetCardBase(CardBase card)
	{
		m_cardBase = card;
	}

	public virtual void Update()
	{
		if( flashclip == null )
			return;
		
		if( !infoAlreadySet )
        {
			InvokeCardInfo();
			infoAlreadySet = true;
			position = new Vector3(x, y, 0);
		}
	}

	protected virtual void InvokeCardInfo()
	{
		
	}
}
