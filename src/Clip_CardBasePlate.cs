/*
 * Runs a horizontally scrolling strip of card clips and maps mouse or touch drags onto a
 * horizontal offset. Each Update reads the input, moves `basex`, clamps it between a left limit
 * and a right limit fixed in Awake, and then eases the clip position toward `basex`. A scrollbar,
 * if one is attached, has its thumb set from the same offset. Subclasses add the child cards and
 * keep `curAddedCardCnt` in step before calling CalculateScrollRange, since both the clamping and
 * the scroll range depend on that count.
 */
using UnityEngine;
using Scaleform.GFx;

public class Clip_CardBasePlate : UIClip{
	
	private const int cardCntPerView = 3;
	private int baseLimitLX;
	private int baseLimitRX;
	public int viewRectWidth = 670;

	public int basex;
	public int basey;

	public int firstcardx = 290;
	public int firstcardy = 230;
	
	public float speed = 4f;

	/// <summary>
	/// Horizontal distance between card slots, used both when a card is added and by
	/// ResetCardPosition.
	/// </summary>
	public int cardGap = 210; //카드 간격
	
	public bool dragable = true;
	public bool isDelete = false;

	public int cardMoveWidth = 250;
	public int _scale = 100;
	
	public int _gap_betweenCard = 6;
	
	/// <summary>
	/// Card count kept by subclasses and by DeleteClipCard; the scroll range and the right edge of
	/// the strip are both computed from it.
	/// </summary>
	protected int curAddedCardCnt;

	float startPosX = 0;
	float prePosX = 0;
	public float deltaPosX = 0;
	
	bool alreadyInit = false;
	/// <summary>
	/// Starts true so the strip eases into `basex` when it first appears; it is cleared once the
	/// position snaps into place.
	/// </summary>
	bool isMoving = true;
	
	protected SU_ScrollBar m_scrollBar;
	float currentDelta;

	

	public SU_ScrollBar scrollBar {
		set { 
			if(value == null){
				return;
			}

			m_scrollBar = value;
			CalculateScrollRange();

			// Guards against a zero range, because ProecessDragging divides by Range to turn the
			// offset into a percentage.
			if(Mathf.Approximately(0, m_scrollBar.Range) ){
				m_scrollBar.Range = 100;
			}
			
			value.ThumbValue = 0;
		}
	}
	
	void Awake(){

		// Whatever `basex` holds at Awake becomes the left limit; the right limit mirrors it
		// inside `viewRectWidth` (basex 40, width 670 gives 630).
		baseLimitLX = basex;
		baseLimitRX = viewRectWidth - baseLimitLX;
		// One card's scrolled width: with cardGap 210, scale 100 and a gap of 6, this is
		// 210·100·0.01 − 6 = 204.
		cardMoveWidth = (int) (cardGap * _scale * 0.01f) - _gap_betweenCard;
	}

	public void CalculateScrollRange(){

		if(m_scrollBar == null){
			return;
		}

		// Up to three cards fit in the view, so a small fixed range is used; with five cards the
		// range is (204+6)·(5−3) = 420.
		if(curAddedCardCnt <= cardCntPerView){
			m_scrollBar.Range = 10;
		}else{
			m_scrollBar.Range = (cardMoveWidth + _gap_betweenCard) * (curAddedCardCnt - cardCntPerView);
		}
	}
	
	void Init(){
		flashclip.scale = _scale;
		alreadyInit = true;
	}

	public virtual void Update(){
		
		if(flashclip == null){
			return;
		}
		
		// Scale is applied on the first Update that has a flashclip, rather than in Awake, because
		// the clip may not exist yet at Awake.
		if(!alreadyInit){
			Init();
		}
		
		if(!dragable)
			return;

		//guest접속 로그인 체크.
		if(UI_Scene_SpecialUpgrade.dratadexLoginCheck)
		{
			return;
		}

		if(RuntimePlatform.Android == Application.platform || RuntimePlatform.IPhonePlayer == Application.platform){
			TouchMoveTest();
		}else{
			MouseMoveTest();
		}

		UpdatePositionInterpolated();
	}

	void UpdatePositionInterpolated(){
		if(isMoving == false)
			return;

		float _posx = 0;

		//트윈페이드.(진입시.)
		if(Mathf.Abs(position.x - basex) < 0.1f){
			_posx = basex;
			isMoving = false;
		}else{
			_posx = Mathf.Lerp(position.x, basex, Time.deltaTime * speed);
		}

		position = new Vector3(_posx, basey, 0);
	}

	void MouseMoveTest(){
		
		if(curAddedCardCnt <= 0 )
			return;
		
		// The branch order matters: on the press frame only the start is recorded. Drag frames
		// move the strip by the step since the last frame, allowing 50 px of overscroll. On
		// release, the whole move is passed with a limit of 0, which only re-clamps the strip to
		// its exact bounds.
		if(Input.GetMouseButtonDown(0)){//press
			startPosX = prePosX = Input.mousePosition.x;
		}
		else if(Input.GetMouseButton(0)){//drag
			currentDelta = Input.mousePosition.x - prePosX;
			prePosX = Input.mousePosition.x;

			ProecessDragging(currentDelta, 50);
			isMoving = true;
		}
		else if(Input.GetMouseButtonUp(0)){//release
			
			int curMovedDistance = (int)(Input.mousePosition.x - startPosX);
			// Absolute distance of the last completed drag, kept public for other code to read.
			deltaPosX = Mathf.Abs(curMovedDistance);

			ProecessDragging(curMovedDistance);
			isMoving = true;
		}
	}

	
	void TouchMoveTest(){
		
		if(curAddedCardCnt <= 0 )
			return;
		
		if(Input.touchCount <= 0)
			return;
		
		float currentPosX = 0;
		int curMovedDistance;
		
		// Only the first touch is followed; its phases mirror the mouse press, drag and release
		// handling.
		Vector2 tpos = Input.touches[0].position;
		currentPosX = tpos.x;
		
		if(Input.touches[0].phase == TouchPhase.Began){
			prePosX = startPosX = currentPosX;
		}
		else if(Input.touches[0].phase == TouchPhase.Moved){
			currentDelta = currentPosX  - prePosX;
			
			prePosX = currentPosX;
			
			ProecessDragging(currentDelta, 50);
			isMoving = true;
		}
		else if(Input.touches[0].phase == TouchPhase.Ended){
			
			curMovedDistance = (int)(currentPosX - startPosX);
			
			deltaPosX = Mathf.Abs(curMovedDistance);
			
			ProecessDragging(curMovedDistance);
			isMoving = true;
		}
	}

	/// <summary>
	/// The offset moves only when `dragLimit` is nonzero, so a release call re-clamps without
	/// moving. `lastBasex` is the strip's right edge. Moving right is capped at the left limit plus
	/// overscroll. If the strip already fits between both limits (5 px slack), it is pinned to the
	/// left. If the right edge falls short of the right limit, a strip of more than three cards is
	/// aligned to the right; a shorter strip is pinned to the left.
	/// </summary>
	void ProecessDragging(float delta, int dragLimit = 0){

		if(dragLimit != 0){
			basex += (int)delta;
		}
		
		int lastBasex = cardMoveWidth * curAddedCardCnt + basex;

		if(delta > 0){
			if( basex > (baseLimitLX + dragLimit) ){
				basex = baseLimitLX + dragLimit;
			}
		}
		else if(baseLimitLX - 5 <= basex && lastBasex <= baseLimitRX + 5 ){
			basex = baseLimitLX - dragLimit;
		}
		else if(lastBasex < baseLimitRX){
			if(curAddedCardCnt > cardCntPerView)
				basex = baseLimitRX - cardMoveWidth*curAddedCardCnt - dragLimit - _gap_betweenCard;
			else
				basex = baseLimitLX - dragLimit ;
		}
		
		// thumb 드래그상태.. 리소스에 반영.
		if(m_scrollBar != null){
			// The thumb shows how far the strip has scrolled left of its limit as a percentage of
			// Range: with LX 40, basex −170 and Range 420, this is 210/420·100 = 50.
			float thumbx = -basex + baseLimitLX;
			float rate = (thumbx / m_scrollBar.Range) * 100;
			m_scrollBar.ThumbValue = (int)rate;
		}

	}
	

	int Sign(int num){
		if(num < 0)
			return -1;
		else if(num > 0)
			return 1;
		else
			return 0;
	}
	
	protected Clip_Card GetClipCard(uint cardIndex){
		// Searches every child card, inactive ones included, and returns the first whose index
		// matches, or null.
		Clip_Card[] childCardClips = this.gameObject.GetComponentsInChildren<Clip_Card>(true);
		
		foreach(Clip_Card cc in childCardClips)
		{
			if(cc.GetCardIdx() == cardIndex){
				return cc;
			}
		}
		
		return null;
	}
	
	public void DeleteClipCard(uint cardIndex){
		Clip_Card clipCard = GetClipCard(cardIndex);
		if(clipCard == null)
			return;
		
		// DestroyImmediate removes the card at once, so later child lookups in the same frame
		// (such as ResetCardPosition) no longer see it. The remaining cards keep their positions
		// until they are laid out again.
		DestroyImmediate(clipCard.gameObject);

		curAddedCardCnt--;

		CalculateScrollRange();
	}
	
	public void ClearClipCard(){
		//clear child cards...
		Clip_Card[] childCardClips = this.gameObject.GetComponentsInChildren<Clip_Card>(true);
		
		foreach(Clip_Card cc in childCardClips){
			DestroyImmediate(cc.gameObject);
		}
		
		curAddedCardCnt = 0;
	}


	protected void SetVisibleChilds(bool visible){
		// Inactive cards are included so that hidden cards can be shown again.
		Clip_Card[] childClips = this.GetComponentsInChildren<Clip_Card>(true);
		
		foreach(Clip_Card cc in childClips){
			cc.gameObject.active = visible;
		}		
	}

	protected void ResetCardPosition(){

		Clip_Card[] childCardClips = this.gameObject.GetComponentsInChildren<Clip_Card>(true);

		int i = 0;
		foreach(Clip_Card cc in childCardClips)
		{
			// Cards are placed in the order the child lookup returns them, which closes gaps left
			// by deletions; the third card lands at 210·2 = 420.
			int posNewX = cardGap * i;
			cc.SetPosition(posNewX, 0);

			i++;
		}
	}

}
