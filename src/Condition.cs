using UnityEngine;

/// <summary>
/// Base for one sub-mission condition; the process type decides whether Process or ProcessMessage
/// is the entry point.
/// </summary>
public abstract class Condition {

	/// <summary>
	/// The condition process type.
	/// </summary>
	public enum CONDITION_PROCESS_TYPE
	{
		/// <summary>
		/// The ONGAMESTART Condition Type. 
		/// This Condition Type will be procssed ONLY ONCE at the start of the game.
		/// e.g. 카드 장착/미장착 판단 등.
		/// </summary>
		ONGAMESTART,
		/// <summary>
		/// The immeadiate Condition Type.
		///  This Condition Type will be processed EVERY TIME when proper message event occurs.
		/// e.g. 특정 타워 타입에 따른 서브미션 성공/실패 판단 등.
		/// </summary>
		IMMEADIATE,
		/// <summary>
		/// The game result Condition Type.
		///  This Condition Type will be procssed ONLY ONCE at the end of the game.
		///  *This Condition Type is applied only game succeeded.
		/// e.g. 게임 완료 후 잔여 자원/ 코어 개수 등.
		/// </summary>
		GAMERESULT,
	}

	/// <summary>
	/// Determines if the condition is met.
	/// <para> True - Condition succeeded </para>
	/// <para> False - Condition failed </para>
	/// </summary>
	public bool isConditionMet = false;
	/// <summary>
	/// The condition type.
	/// </summary>
	protected CONDITION_PROCESS_TYPE type = CONDITION_PROCESS_TYPE.IMMEADIATE;

	/// <summary>
	/// Gets the condition type. </summary>
	public CONDITION_PROCESS_TYPE ConditionType
	{
		// Set only by the subclass constructors, which fix it per category.
		get {	return this.type;}
	}
	/// <summary>
	///  Flag for condition process termination e.g. Tower Placement - For GAMERESULT, this flag has no role.</summary>
	public bool conditionOpened = true; 

	/// <summary>
	///  This flag is to valid the submission. 
	///  
	/// <para> True - Condition succeeded.</para> 
	/// <para> False - Condition failed.</para>
	/// </summary>

	public bool IsConditionMet 
	{
		get {
			return this.isConditionMet;
		}
	}

	/// <summary>
	/// Called for ONGAMESTART and GAMERESULT conditions when results are checked.
	/// </summary>
	public virtual void Process ()
	{}

	/// <summary>
	/// Called for IMMEADIATE conditions for each matching event while conditionOpened is true.
	/// </summary>
	public virtual void ProcessMessage(SubMissionArgs args)
	{}
}
