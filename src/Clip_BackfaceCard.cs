/*
 * Backface card clip that passes the card's ID, as a number, to the Flash movie's SetCardIndex
 * function.
 */
using Scaleform.GFx;
using UnityEngine;

//카드 분해할때 필요한 Class.
public class Clip_BackfaceCard : Clip_Card
{
    protected override void InvokeCardInfo()
    {                              
        Value resVal = new Value();
        Value[] param = new Value[1];
        param[0] = new Value((double)m_cardBase.cardID, flashclip.MovieId);

        flashclip.Invoke("SetCardIndex", param, ref resVal);	       
    }
}
