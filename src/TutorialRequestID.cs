/// <summary>
/// Tutorial steps other code waits for, compared with GameData.TutorialCurrentState.
/// </summary>
public enum TutorialRequestID
{
	// The stage 1 tutorial ends with step 12 (TIP_ADD_RESOURCE), which moves the state on to 13.
	REQ_CLEAR_FIRST_STAGE = 13
}
