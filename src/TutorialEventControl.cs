/*
 * Drives the in-battle tutorial as a numbered state machine kept in gameData.TutorialCurrentState.
 * Once the stage has loaded, Update waits about one second and then, a single time, chooses the
 * entry step for stages 1 to 4 from the clear mode, the resume flag and the saved state.
 * TutorialEvent and Tutorial_TipEvent act only when the state equals the requested event's number.
 * They show the matching localized text, glow or camera move, then advance the state by one, so a
 * call with a stale event does nothing. NextTutoWork ends a camera step and, after a delay, fires
 * whichever tip matches the new state, while the enemy and tower info tips skip the state check.
 * Public flags expose whether a message may be interrupted, whether a camera step is running and
 * whether the tower-build lesson is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialEventControl
{
	/// <summary>
	/// Set true only by the TIP_ETHER_EXPLAIN_COMPLETE2 step. Once it is true, Update no longer
	/// picks an entry step for the stage.
	/// </summary>
	public  bool IsTutorialCompeted;
	/// <summary>
	/// Set true at the start of a run of tip messages and false at its last message, for example
	/// true at TIP_ENEMY_COURSE_CHANGE and false again at TIP_ENEMY_COURSE_BLOCK3.
	/// </summary>
	public  bool uninterruptMessage = false;
	/// <summary>
	/// While true, Tutorial_TipEvent neither shows the tip panel nor pauses game time. Only
	/// NextTutoWork clears it.
	/// </summary>
	public  bool IsTutorialCamreraEvent = false;
	public  bool IsResumTutorial = false;

	/// <summary>
	/// Holds one of the values listed in TutoMessageArray, assigned by the camera-driven tip steps.
	/// </summary>
	public  int TutorialMessageState = 0;
	/// <summary>
	/// Holds the same values that the camera tip steps assign to TutorialMessageState.
	/// </summary>
	public int []TutoMessageArray = new int[6] {1410, 1419, 1421, 1421, 1423, 1419};
	/// <summary>
	/// Gate shared by every display method. When false, no tutorial or tip is shown and the state
	/// never advances.
	/// </summary>
	public bool TutorialVisual = true;
	/// <summary>
	/// Triangle centre raised by 2 on y, written by MoveBattleFieldCamera.
	/// </summary>
	public Vector3 CameraMovePos = Vector3.zero;
	
	/// <summary>
	/// Cached result of CheckCurrentStageTutorialDone. Update also sets it directly when stage 3
	/// skips its silver-eye tip.
	/// </summary>
	private bool isCurrentStageTutorialDone;
	
	/// <summary>
	/// Set on from TIP_ENEMY_COURSE_CHANGE through TIP_ENEMY_COURSE_BLOCK3 and exposed read-only by
	/// IsTowerBuildTutorialOn.
	/// </summary>
	private bool isTowerBuildingTutorialOn;
	/// <summary>
	/// True between TIP_ETHER_BOMB_EXPLAIN and TIP_ETHER_EXPLAIN_COMPLETE. It is passed negated to
	/// DisplayTutorial_Tip, so tips shown during that span get false instead of true.
	/// </summary>
	public bool isUIGlowingOn = false;
	/// <summary>
	/// Maps tower ids to tutorial image ids and is filled once by SetTowerinfoMatch. Looking up an
	/// id that is not listed throws KeyNotFoundException.
	/// </summary>
	Dictionary<int, int> tutorialTowerImageIDMatch = new Dictionary<int, int> ();
	
	public TutorialEventControl()
	{
	    // Runs in the constructor, so GameContext and its gameData must already exist when this
	    // object is created.
	    SetTutorialData();
	}
	
	/// <summary>
	/// Seconds since the stage finished loading. It starts at 0, and Update parks it at a large
	/// negative value once the entry step has run.
	/// </summary>
	private float Tutorialappeartime;
	
    public void Update()
    {
		// Nothing is timed or shown until the stage reports that loading is complete.
		if( GameContext.GetInstance.stage.loadComplete == false )
		{
			return;
		}

		// The timer only counts while it is non-negative. After it has been parked at the large
		// negative value it stays frozen.
		if( Tutorialappeartime >= 0 )
		{
			Tutorialappeartime += Time.deltaTime;
		}
		
		// The frame on which the timer first passes one second runs the entry logic. For example,
		// at 60 fps that happens on roughly the 61st frame after loading.
		if( Tutorialappeartime > 1.0f )
		{
			GameContext	gameSystem = GameContext.GetInstance;
			// Clears the modal flag before the stage branches run. The branches that open a
			// message set it again, either directly or through the event methods.
			GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;

			if( IsTutorialCompeted == false )
			{

				if(gameSystem.StageNum == 1)
				{
					// First play of stage 1: restart from state 0 and show the opening step. When
					// resuming below state 13, the saved step is replayed instead.
					if(gameSystem.gameData.GetClearMode(1) == 0  && IsResumTutorial == false)
					{
						gameSystem.gameData.TutorialCurrentState = 0;
						GameAssetManagers.GetInstance.EventTutorial.TutorialEvent((TuTorialEvent) gameSystem.gameData.TutorialCurrentState);
					}
					else if(IsResumTutorial == true && gameSystem.gameData.TutorialCurrentState <13)
					{
						GameAssetManagers.GetInstance.EventTutorial.TutorialEvent((TuTorialEvent) gameSystem.gameData.TutorialCurrentState);	
					}
                    else if (gameSystem.gameData.TutorialCurrentState == 0)
                    {
                        GameAssetManagers.GetInstance.EventTutorial.TutorialEvent(TuTorialEvent.TUTORIAL_START);	
                    }
				}
				else if(gameSystem.StageNum == 2)
				{
					
					
					// First play of stage 2 marks the message modal first. It then jumps to state
					// 13 for the silver-eye tip if the eye is unused and usable, or otherwise to
					// state 18 for the course-change tip with Money reset to 0.
					if(gameSystem.gameData.GetClearMode(2) == 0 && IsResumTutorial == false)
					{
						GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;

						if(gameSystem.gameData.IsSilverEyeUsed() == false && TacticsAnalysis.IsEyeUsable())
						{
							gameSystem.gameData.TutorialCurrentState = 13;
							GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_SILVER_EYE);
						}
						else
						{
							gameSystem.gameData.TutorialCurrentState = 18;
							GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_ENEMY_COURSE_CHANGE);
							gameSystem.gameData.Money = 0;
						}
					}
					else if(IsResumTutorial == true && gameSystem.gameData.TutorialCurrentState < 24)
					{
						GameAssetManagers.GetInstance.EventTutorial.TutorialEvent((TuTorialEvent) gameSystem.gameData.TutorialCurrentState);	
					}
					else if(gameSystem.gameData.TutorialCurrentState == 13)
					{
						
						GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;
						
						if(gameSystem.gameData.IsSilverEyeUsed() == false && TacticsAnalysis.IsEyeUsable())
						{
							GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_SILVER_EYE);
						}
						else
						{
							gameSystem.gameData.TutorialCurrentState = 18;
						}
						GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_ENEMY_COURSE_CHANGE);
					}
				}
				else if(gameSystem.StageNum == 3)
				{
					// Stage 3 resume skips straight to state 26. A first play tries the fifth
					// silver-eye tip, and when the eye cannot be used it marks the stage done and
					// also moves to state 26.
					if(IsResumTutorial == true)
					{
						gameSystem.gameData.TutorialCurrentState = 26;
					}
					else if(gameSystem.gameData.GetClearMode(3) == 0)
					{
						if(gameSystem.gameData.IsSilverEyeUsed() == false && TacticsAnalysis.IsEyeUsable())
						{
							GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_SILVER_EYE5);
						}
						else
						{
							isCurrentStageTutorialDone = true;
							gameSystem.gameData.TutorialCurrentState = 26;
						}
					}
					
					
					if(IsResumTutorial == true && gameSystem.gameData.TutorialCurrentState < 26)
					{
							GameAssetManagers.GetInstance.EventTutorial.TutorialEvent((TuTorialEvent) gameSystem.gameData.TutorialCurrentState);	
					}
					else if(gameSystem.gameData.IsSilverEyeUsed() == false && TacticsAnalysis.IsEyeUsable() )
					{
						gameSystem.gameData.TutorialCurrentState = 24;
						GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_SILVER_EYE5);
					}					
				}
				else if(gameSystem.StageNum == 4)
				{
					// Stage 4 resume jumps to state 31. A first play starts at state 26, which the
					// branch below matches to show the ether explanation tip.
					if(IsResumTutorial == true)
					{
						 
						gameSystem.gameData.TutorialCurrentState = 31;

					}
					else if(gameSystem.gameData.GetClearMode(4) == 0)
					{
							gameSystem.gameData.TutorialCurrentState = 26;
					}
					
					
					if(IsResumTutorial == true && gameSystem.gameData.TutorialCurrentState < 31)
					{
						GameAssetManagers.GetInstance.EventTutorial.TutorialEvent( TuTorialEvent.TIP_ETHER__EXPLAIN );
					}
					else if(gameSystem.gameData.TutorialCurrentState == 26)
					{
						GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent( TuTorialEvent.TIP_ETHER__EXPLAIN );
					}	
				}
				
				// Parks the timer far below zero so neither timer check in Update passes again,
				// making the entry step run only once. A completed tutorial skips this line, so
				// the timer keeps clearing the modal flag every later frame.
				Tutorialappeartime = -10000000000f;
			}
		}
	}
	
	
	/// <summary>
	/// Shows one step of the opening HUD walkthrough. The step runs only if the current state
	/// equals eventNum, and the state is advanced before the switch.
	/// </summary>
	public void TutorialEvent( TuTorialEvent eventNum )
	{
        GameContext gameSystem = GameContext.GetInstance;

		// Endless mode, a summoned genie or a hidden tutorial suppress the step. A mismatched
		// state also suppresses it, so repeating a call for a step already shown has no effect.
		if( TutorialVisual == true && gameSystem.GenieSummoned == false && gameSystem.isEndlessMode == false &&
			gameSystem.gameData.TutorialCurrentState == (int) eventNum)
		{
			UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;			
			UI_InGameMessage i_UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;
			
			GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;
			
				i_UIscene.DisplayTutorial();
			
			// Incremented before the step is drawn, so the state already names the next step while
			// this one is on screen.
			GameContext.GetInstance.gameData.TutorialCurrentState = GameContext.GetInstance.gameData.TutorialCurrentState+1;
               
					switch( eventNum )
					{
               			// Opening message. It marks the sequence as uninterruptible until
               			// PAUSE_OPTION_EXPLAIN clears the flag again.
               			case TuTorialEvent.TUTORIAL_START:
						{
							UIscene.VisiblePauseBtn(true);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1301) , gameSystem.localizedStringData.GetString(1401));
                            uninterruptMessage = true;
						}
                        break;
                        
						case TuTorialEvent.COREHP_EXPLAIN:
						{
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_COREHP);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1302) , gameSystem.localizedStringData.GetString(1402));
						}
                        break;

                        case TuTorialEvent.RESOURCES_EXPLAIN:
						{
							// Each later HUD step first removes the glow left by the previous step
							// and then highlights its own element.
							UIscene.DisableLatestGlowOnUI();
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_RESOURCE);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1303) , gameSystem.localizedStringData.GetString(1403));
						}
                        break;
                        
                        case TuTorialEvent.WAVEBAR_EXPLAIN:
						{
							UIscene.DisableLatestGlowOnUI();
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_WAVE);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1304) , gameSystem.localizedStringData.GetString(1404));
						}
                        break;

                        case TuTorialEvent.WEATHER_EXPLAIN:
						{
							UIscene.DisableLatestGlowOnUI();
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_WHEATHER);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1305) , gameSystem.localizedStringData.GetString(1405));
						}
                        break;
                        
                        case TuTorialEvent.GAMESPEED_EXPLAIN:
						{
							UIscene.DisableLatestGlowOnUI();
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_PLAYSPEED);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1306) , gameSystem.localizedStringData.GetString(1406));
						}
                        break;
                        
                        case TuTorialEvent.PAUSE_OPTION_EXPLAIN:
						{
							UIscene.VisiblePauseBtn(true);
							UIscene.DisableLatestGlowOnUI();
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_OPTION);
							i_UIscene.SetTextTutorial( gameSystem.localizedStringData.GetString(1307) , gameSystem.localizedStringData.GetString(1407));
							
                            uninterruptMessage = false;
						}
                        break;
					}
		}
	}
	
	
	/// <summary>
	/// Shows one tip step and advances the state by one afterwards. Like TutorialEvent, it does
	/// nothing unless the current state equals eventNum.
	/// </summary>
	public void Tutorial_TipEvent( TuTorialEvent eventNum )
	{
        GameContext gameSystem = GameContext.GetInstance;
		if( TutorialVisual == true && gameSystem.GenieSummoned == false &&  gameSystem.isEndlessMode == false && 
			gameSystem.gameData.TutorialCurrentState == (int) eventNum)
		{
			GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;
			
			UI_InGameMessage i_UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;
	
					switch( eventNum )
					{
                        // First tip of its sequence: it clears any HUD glow left from the
                        // walkthrough and blocks interruption.
                        case TuTorialEvent.TIP_CORE_DEFENCE:
						{
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
	
							UIscene.DisableGlow();
							uninterruptMessage = true;
							
							i_UIscene.Settutorial_TipImage( 1 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1308) , gameSystem.localizedStringData.GetString(1408));	
						}
                        break;
   
						case TuTorialEvent.TIP_TOWER_CONSTRUCT:
						{
							i_UIscene.Settutorial_TipImage( 2 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1309) , gameSystem.localizedStringData.GetString(1409));	
						}
                        break;

						// Camera step: it moves the view to triangle 20 and switches input to
						// tutorial mode. IsTutorialCamreraEvent then stops the tip panel and the
						// pause below from running.
						case TuTorialEvent.TIP_TOWER_CONSTRUCT2:
						{
							TutorialMessageState = 1410;
							MoveBattleFieldCamera(20);
							GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
							IsTutorialCamreraEvent = true;
							uninterruptMessage = false;
						}
                        break;
                        
                        case TuTorialEvent.TIP_WAVE_ALARM:
						{
							i_UIscene.Settutorial_TipImage( 3 );
							uninterruptMessage = true;
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1311) , gameSystem.localizedStringData.GetString(1411));	
						}
                        break;

                        case TuTorialEvent.TIP_STRATEGY_INFO:
						{
							i_UIscene.Settutorial_TipImage( 4 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1312) , gameSystem.localizedStringData.GetString(1412));
							uninterruptMessage = false;	
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
							 UIscene.VisiblePauseBtn(true);
                        }
                        break;
						
						case TuTorialEvent.TIP_ADD_RESOURCE:
						{
							i_UIscene.Settutorial_TipImage( 5 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1313) , gameSystem.localizedStringData.GetString(1413));	
						}
                        break;
                        
                        case TuTorialEvent.TIP_SILVER_EYE:
						{
							uninterruptMessage = true;
							i_UIscene.Settutorial_TipImage( 6 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1314) , gameSystem.localizedStringData.GetString(1414));	
						}
                        break;
                        
                        case TuTorialEvent.TIP_SILVER_EYE2:
						{
							i_UIscene.Settutorial_TipImage( 6 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1315) , gameSystem.localizedStringData.GetString(1415));	
							
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                            UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_EYE);
						}
                        break;
                        
                        case TuTorialEvent.TIP_SILVER_EYE3:
						{
							i_UIscene.Settutorial_TipImage( 6 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1316) , gameSystem.localizedStringData.GetString(1416));	
						}
                        break;
						
						case TuTorialEvent.TIP_SILVER_EYE4:
						{
							i_UIscene.Settutorial_TipImage( 6 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1317) , gameSystem.localizedStringData.GetString(1417));	
							
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                            UIscene.DisableGlow();
						}
                        break;
                        
                        // Hands over to the in-game message through ActiveTutorialMessage instead
                        // of the tip panel, and marks a camera event so the panel stays hidden.
                        case TuTorialEvent.TIP_SILVER_EYEUSE:
						{
							uninterruptMessage = false;
							IsTutorialCamreraEvent = true;
							TutorialMessageState = 1419;
							GameAssetManagers.GetInstance.ingameUI.ActiveTutorialMessage();
						}
                        break;
                        
                        // Starts the tower-building lesson. That flag stays on until
                        // TIP_ENEMY_COURSE_BLOCK3.
                        case TuTorialEvent.TIP_ENEMY_COURSE_CHANGE:
						{
							uninterruptMessage = true;
							isTowerBuildingTutorialOn = true;
							i_UIscene.Settutorial_TipImage( 9 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1319) , gameSystem.localizedStringData.GetString(1420));	
						}
                        break;
                        
                        // Both course-change camera steps grant 25 money each, on top of the Money
                        // = 0 set by Update on a first stage-2 play, so the player gains 50 across
                        // the two steps.
                        case TuTorialEvent.TIP_ENEMY_COURSE_CHANGE2:
						{
							IsTutorialCamreraEvent = true;
							TutorialMessageState = 1421;
							MoveBattleFieldCamera(207);
							GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
							                 
							                   GameContext.GetInstance.gameData.Money+=25;
						}
                        break;
                        
                        case TuTorialEvent.TIP_ENEMY_COURSE_CHANGE3:
						{
							IsTutorialCamreraEvent = true;
							TutorialMessageState = 1421;
							MoveBattleFieldCamera(99);
							GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
							GameContext.GetInstance.gameData.Money+=25;
							uninterruptMessage = false;	
						}
                        break;
                        
                        case TuTorialEvent.TIP_ENEMY_COURSE_BLOCK:
						{
							uninterruptMessage = true;
							
							i_UIscene.Settutorial_TipImage( 10 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1322) , gameSystem.localizedStringData.GetString(1422));	
						}
                        break;
                        
                        case TuTorialEvent.TIP_ENEMY_COURSE_BLOCK2:
						{
							IsTutorialCamreraEvent = true;
							i_UIscene.Settutorial_TipImage( 10 );
							GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.TUTORIAL_INPUT);
							TutorialMessageState = 1423;
							MoveBattleFieldCamera(73);
						}
                        break;
                        
                        // Closes the tower-building lesson: it grants 100 money, allows
                        // interruption again and resumes game time.
                        case TuTorialEvent.TIP_ENEMY_COURSE_BLOCK3:
						{
							i_UIscene.Settutorial_TipImage( 10 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1324) , gameSystem.localizedStringData.GetString(1424));
							GameContext.GetInstance.gameData.Money+=100;
							uninterruptMessage = false;	
							isTowerBuildingTutorialOn = false;
							
							gameSystem.gameData.ResumeGameTime();		
						}
                        break;
                        
                        case TuTorialEvent.TIP_SILVER_EYE5:
						{
							uninterruptMessage = true;
							
							i_UIscene.Settutorial_TipImage( 6 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1314) , gameSystem.localizedStringData.GetString(1425));	
							
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                            UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_EYE);
						}
                        break;
                        
                        case TuTorialEvent.TIP_SILVER_EYEUSE2:
						{
							IsTutorialCamreraEvent = true;
							TutorialMessageState = 1419;
							GameAssetManagers.GetInstance.ingameUI.ActiveTutorialMessage();	
							uninterruptMessage = false;				
							
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                            UIscene.DisableGlow();
						}
                        break;
						
						case TuTorialEvent.TIP_ETHER__EXPLAIN:
						{
							uninterruptMessage = true;
							
							i_UIscene.Settutorial_TipImage( 13 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1326) , gameSystem.localizedStringData.GetString(1427));
						}
                        break;
                        
                        // Sets isUIGlowingOn, so tips shown from here until
                        // TIP_ETHER_EXPLAIN_COMPLETE get false from DisplayTutorial_Tip's argument
                        // while the HUD element glows.
                        case TuTorialEvent.TIP_ETHER_BOMB_EXPLAIN:
						{
							
							isUIGlowingOn = true;
							
							i_UIscene.Settutorial_TipImage( 13 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1327) , gameSystem.localizedStringData.GetString(1428));
							
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                            UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_ETHER_ATTACK);
						}
                        break;
                        
                        case TuTorialEvent.TIP_ETHER_REPAIR_EXPLAIN:
						{
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                            UIscene.DisableLatestGlowOnUI();
							
							i_UIscene.Settutorial_TipImage( 13 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1328) , gameSystem.localizedStringData.GetString(1429));	
						
							UIscene.GlowControl(UI_Scene_BattleField.InGameHudGlow.GLOW_ETHER_REPAIR);
						}
                        break;
						
						case TuTorialEvent.TIP_ETHER_EXPLAIN_COMPLETE:
						{
							isUIGlowingOn = false;
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
							UIscene.DisableGlow();
							
							i_UIscene.Settutorial_TipImage( 13 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1329) , gameSystem.localizedStringData.GetString(1430));	
						
					}
                        break;

						
						// Last tip of the tutorial: it sets IsTutorialCompeted, which stops Update
						// from choosing any further entry step.
						case TuTorialEvent.TIP_ETHER_EXPLAIN_COMPLETE2:
						{
							UI_Scene_BattleField UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
							UIscene.DisableGlow();
							
							
							i_UIscene.Settutorial_TipImage( 13 );
							i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1329) , gameSystem.localizedStringData.GetString(1431));
							uninterruptMessage = false;							
							
							
							IsTutorialCompeted  = true;
						}
                        break;

					case TuTorialEvent.TIP_TOWER_UPGRADE:
					{
						i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1572) , gameSystem.localizedStringData.GetString(1672));
					}
						break;
					case TuTorialEvent.TIP_MAP_CHANGE:
					{
						i_UIscene.SetTextTutorial_Tip( gameSystem.localizedStringData.GetString(1325) , gameSystem.localizedStringData.GetString(1426));
					}
						break;
					}
					
					// Camera steps skip this block, so they neither open the tip panel nor pause
					// the game. Other tips pause time only after the game has started.
					if( IsTutorialCamreraEvent == false )
					{
						i_UIscene.DisplayTutorial_Tip( !isUIGlowingOn );
						
						if( GameContext.GetInstance.gameData.isGameStart == true )
						{
                            GameContext.GetInstance.gameData.PauseGameTime();
						}
					}
            
			
			// Increments after the switch, so the camera flag set by a step above is already in
			// place when the next state becomes current.
			gameSystem.gameData.TutorialCurrentState =  gameSystem.gameData.TutorialCurrentState+1;
		}
		
	}
	
	/// <summary>
	/// Shows an info tip for an enemy unit without any tutorial-state check, then pauses game time.
	/// </summary>
	public void Tutorial_TipEnemyDisplay(int unitid)
	{
        GameContext gameSystem = GameContext.GetInstance;
		if( TutorialVisual == true && gameSystem.GenieSummoned == false && gameSystem.isEndlessMode == false )
		{
			    LocalizedStringData localizedStringData = gameSystem.localizedStringData;

				GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;
			
				UI_InGameMessage i_UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;
			
				i_UIscene.DisplayTutorial_Tip(true);
			
				// The title and body strings are looked up with the full unit id, before the id is
				// shortened below.
				i_UIscene.SetTextTutorial_Tip( localizedStringData.GetString(localizedStringData.UnitInfoTitleStrMatch[unitid]) , 
				 								  localizedStringData.GetString(localizedStringData.UnitInfoTutorialStrMatch[unitid]));
				// Ids above 1000 are cut to their last two digits for the image. For example, 1023
				// becomes "1023", the substring from index 2 is "23", and the image id is 23.
				if(unitid > 1000)
				{
					int.TryParse(unitid.ToString().Substring(unitid.ToString().Length-2,2), out unitid);
				}
				i_UIscene.Settutorial_EnemyImage( unitid );
				
				GameContext.GetInstance.gameData.PauseGameTime();
			

		}
	}
	/// <summary>
	/// Shows an info tip for a tower without any state check. For example, tower 223 maps to image
	/// 3 through tutorialTowerImageIDMatch, and then game time is paused.
	/// </summary>
	public void Tutorial_TipTowerDisplay(int towerid)
	{
        GameContext gameSystem = GameContext.GetInstance;
		if( TutorialVisual == true && gameSystem.GenieSummoned == false && gameSystem.isEndlessMode == false )
		{
            LocalizedStringData localizedStringData = gameSystem.localizedStringData;

			GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;
			
			UI_InGameMessage i_UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TUTORIAL) as UI_InGameMessage;
			
			i_UIscene.DisplayTutorial_Tip(true);
			
			i_UIscene.SetTutorial_TowerImage( tutorialTowerImageIDMatch[towerid] );
			i_UIscene.SetTextTutorial_Tip( localizedStringData.GetString(localizedStringData.TowerInfoTitleMatch[towerid]) , 
											  localizedStringData.GetString(localizedStringData.TowerInfoTutorialStrMatch[towerid]));
				
			GameContext.GetInstance.gameData.PauseGameTime();
		}
	}
	
	
	/// <summary>
	/// Ends a camera step: it clears the camera flag and resumes time, then schedules the next tip
	/// 2.8 seconds later.
	/// </summary>
	public void NextTutoWork()
	{
        GameContext gameSystem = GameContext.GetInstance;
		GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = true;
		
		IsTutorialCamreraEvent = false;
		
		gameSystem.gameData.ResumeGameTime();
		
		
		
		// Started through CoroutineHandler because this class is constructed directly and is not
		// itself a component that can run a coroutine.
		CoroutineHandler.Start_Coroutine(this.NextTutorialTipEventCall(2.8f));
	}
	
	
	/// <summary>
	/// After the delay, releases the modal flag and tutorial input, then asks the shared
	/// EventTutorial instance to show the tip that matches the current state. That tip does nothing
	/// if the state has moved on to a non-tip step.
	/// </summary>
	private IEnumerator NextTutorialTipEventCall( float sec )
	{
		yield return new WaitForSeconds(sec);
		
		    GameAssetManagers AssatManager = GameAssetManagers.GetInstance;
            if (AssatManager.ingameUI.IsActiveModalMessage == true)
            {
                AssatManager.ingameUI.IsActiveModalMessage = false;
            }
		AssatManager.ingameUI.IsTutorialInput = false;
		GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent((TuTorialEvent) GameContext.GetInstance.gameData.TutorialCurrentState);	
		yield return null;
	}
	
	/// <summary>
	/// Points the camera at a navigation-map triangle. The same index is stored for the arrow, and
	/// CameraMovePos is set to the triangle centre raised by 2.
	/// </summary>
	private void MoveBattleFieldCamera(int triNum)
	{	
		GameAssetManagers.GetInstance.ingameUI.CurrentArrowTriIndex = triNum;
		
		Camera temp_Camera = GameAssetManagers.GetInstance.ingameUI.mainCameraObject;
		
		List<CMapTemplate> BaseMap_temp = GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate;
		
		temp_Camera.fov = 50.0f;
		
		// Uses the triangle triNum of the current map index. An out-of-range index throws an
		// exception.
		Vector3 Anim_TriangleCenter = BaseMap_temp[GameAssetManagers.GetInstance.ingameMapManager.m_MapIndex].MapTriangle[triNum].GetCenterTri();
		
		Vector3 returnPos = new Vector3();
		
		CameraMovePos = Anim_TriangleCenter;
		
		CameraMovePos.y+=2.0f;
		Anim_TriangleCenter.x-=0.3f;
		
		// Pulls the target back 10 units against the camera's facing. For example, centre (5,0,5)
		// with forward (0,-0.7,0.7) gives x 4.7 after the shift and (4.7,7,-2) as the target.
		returnPos = Anim_TriangleCenter +temp_Camera.transform.forward*-10.0f;
		
		temp_Camera.GetComponent<BattleFieldCamera>().MoveCameraPoint(returnPos);
	}
	
	/// <summary>
	/// Tries a tower build or upgrade at the mouse position. Only when that returns false does it
	/// close the tower build menu and restore default input.
	/// </summary>
	private void InVisibleTowerConstMenu()
	{
        if (GameAssetManagers.GetInstance.towerConstructionManager.BuildTowerUpgrade(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)) == false)
        {
			UI_Scene_TowerBuild UIscene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;	
			if(UIscene != null)
			{
				UIscene.TurnOff();
				GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
			}
			
			
        }
	}
	
	/// <summary>
	/// The order matters: the tower map is filled first, then the saved state is loaded, and then
	/// the done check reads that loaded state.
	/// </summary>
	void SetTutorialData()
	{
		SetTowerinfoMatch();
		GameContext.GetInstance.gameData.TutorialCurrentState = GameContext.GetInstance.gameData.GetTutorialStateNum();
		
		this.CheckCurrentStageTutorialDone();
	}
	
	/// <summary>
	/// Each stage is done once the state reaches its threshold: 12, 24, 26 or 31 for stages 1 to 4.
	/// Other stages count as done. For example, stage 2 at state 20 is not done.
	/// </summary>
	void CheckCurrentStageTutorialDone()
	{
		switch(GameContext.GetInstance.StageNum)
		{
		case 1:
			isCurrentStageTutorialDone = GameContext.GetInstance.gameData.TutorialCurrentState < 12 ? false : true;
			break;
		case 2:
			isCurrentStageTutorialDone = GameContext.GetInstance.gameData.TutorialCurrentState < 24 ? false : true;
			break;
		case 3:
			isCurrentStageTutorialDone = GameContext.GetInstance.gameData.TutorialCurrentState < 26 ? false : true;
			break;
		case 4:
			isCurrentStageTutorialDone = GameContext.GetInstance.gameData.TutorialCurrentState < 31 ? false : true;
			break;
		default:
			isCurrentStageTutorialDone = true;
			break;
		}
	}
	
	/// <summary>
	/// Fills the tower-to-image table. Calling this a second time would throw, because
	/// Dictionary.Add rejects duplicate keys.
	/// </summary>
	void SetTowerinfoMatch()
	{
		tutorialTowerImageIDMatch.Add(111, 7);
		tutorialTowerImageIDMatch.Add(112, 8);
		tutorialTowerImageIDMatch.Add(123, 9);
		tutorialTowerImageIDMatch.Add(124, 10);
		tutorialTowerImageIDMatch.Add(133, 11);
		tutorialTowerImageIDMatch.Add(134, 12);
		tutorialTowerImageIDMatch.Add(211, 1);
		tutorialTowerImageIDMatch.Add(212, 2);
		tutorialTowerImageIDMatch.Add(223, 3);
		tutorialTowerImageIDMatch.Add(224, 4);
		tutorialTowerImageIDMatch.Add(233, 5);
		tutorialTowerImageIDMatch.Add(234, 6);
		tutorialTowerImageIDMatch.Add(311, 13);
		tutorialTowerImageIDMatch.Add(312, 14);
		tutorialTowerImageIDMatch.Add(323, 15);
		tutorialTowerImageIDMatch.Add(324, 16);
		tutorialTowerImageIDMatch.Add(333, 17);
		tutorialTowerImageIDMatch.Add(334, 18);
		tutorialTowerImageIDMatch.Add(411, 31);
		tutorialTowerImageIDMatch.Add(412, 32);
		tutorialTowerImageIDMatch.Add(423, 33);
		tutorialTowerImageIDMatch.Add(424, 34);
		tutorialTowerImageIDMatch.Add(433, 35);
		tutorialTowerImageIDMatch.Add(434, 36);
		tutorialTowerImageIDMatch.Add(511, 25);
		tutorialTowerImageIDMatch.Add(512, 26);
		tutorialTowerImageIDMatch.Add(523, 27);
		tutorialTowerImageIDMatch.Add(524, 28);
		tutorialTowerImageIDMatch.Add(533, 29);
		tutorialTowerImageIDMatch.Add(534, 30);
		tutorialTowerImageIDMatch.Add(611, 19);
		tutorialTowerImageIDMatch.Add(612, 20);
		tutorialTowerImageIDMatch.Add(623, 21);
		tutorialTowerImageIDMatch.Add(624, 22);
		tutorialTowerImageIDMatch.Add(633, 23);
		tutorialTowerImageIDMatch.Add(634, 24);
		tutorialTowerImageIDMatch.Add(711, 37);
		tutorialTowerImageIDMatch.Add(712, 38);
		tutorialTowerImageIDMatch.Add(723, 39);
		tutorialTowerImageIDMatch.Add(724, 40);
		tutorialTowerImageIDMatch.Add(733, 41);
		tutorialTowerImageIDMatch.Add(734, 42);

		tutorialTowerImageIDMatch.Add(811, 43);
	}
	
	/// <summary>
	/// Endless mode always reports done. Otherwise the cached value is recomputed only while it is
	/// false, so once it becomes true it stays true.
	/// </summary>
	public bool IsCurrentStageTutorialDone
	{
		get 
		{   
		    if (GameContext.GetInstance.isEndlessMode == true)
            {
                return true;
            }
			
			if( !isCurrentStageTutorialDone)
			{
				CheckCurrentStageTutorialDone();
			}
			return isCurrentStageTutorialDone;
		}
	}
	
	public bool IsTowerBuildTutorialOn
	{
		get{ return isTowerBuildingTutorialOn; }
	}
}
