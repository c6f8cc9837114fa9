/*
 * Runs an exploration-team worker. When its work state starts with a car bound to its work room,
 * it reserves that car, walks to the room's queue start and joins the queue. With no car it idles
 * between configured slack points instead, pausing a random time at each one. EnterCar hides the
 * worker while it is away and CarBack restores it, then picks firing, death or the next state.
 * exploreState blocks state changes during the trip, and reconnection rebuilds the room and car
 * binding, which may put the worker straight into the car.
 */
using System;
using UnityEngine;

/// <summary>
/// 探索队AI
/// </summary>
public class AIExplore : AIHuman
{
		protected class StateWork : IStateAI
		{
				private AIExplore ai;

				/// <summary>
				/// Set once the slack emoji is requested, so later slack loops only retrigger its
				/// animation and OnExit knows to recycle it.
				/// </summary>
				private bool isEmoj;

				public override void OnEnter(AIBase _ai)
				{
						ai = _ai as AIExplore;
						DebugGame.Log("探索队：开始工作");
						WorkPreStart();
						isEmoj = false;
				}

				public void WorkPreStart()
				{
						// Only this path registers the worker in aIExplores, and OnFixedUpdate
						// keeps walking toward the room only while that registration holds.
						if (ai.workRoom != 0 && ai.m_car != null)
						{
								ai.m_car.TakeCar(ai);
								DebugGame.Log("预约车" + ai.m_car?.ToString() + ":" + ai.workRoom.ToString());
								ai.m_car.Depart();
								AIManager.Inst.aIExplores.Add(ai);
								ai.action = 1;
						}

						if (ai.m_car != null)
						{
								WorkPrepare();
						}
						else
						{
								DebugGame.Log("check aiexplore : No car. -_-||");
						}
				}

				private void WorkLazzPrepare()
				{
						// If no path to room 4 is returned, WorkLazz marks the worker lazy and
						// starts its pause timer.
						if (ai.TryGetPathRoom(4))
						{
								ai.ChangeAnimWalk();
						}
						else
						{
								ai.WorkLazz(4);
						}
				}

				private void WorkPrepare()
				{
						if (ai.TryGetPathRoom(ai.workRoom))
						{
								ai.ChangeAnimWalk();
						}
						else
						{
							  
								// Before queueing, a path that does not yet end at startQ is
								// replaced by one from input to the work room's startQ, and the
								// method stops; the next fixed update calls it again.
								if (!ai.isQueue)
								{
										if (ai.endStr != PathStr.startQ.ToString())
										{
												ai.ResetFindWay(PathStr.input.ToString(), PathStr.startQ.ToString(), ai.workRoom);
												return;
										}
								}

								// The worker joins the room queue only at startQ; action is reset
								// to 0 so that Work moves it to 1.
								if (ai.endStr == PathStr.startQ.ToString())
								{
										ai.performance = false;
										MapManagerProp.Inst.GetRoomQueue(ai.workRoom, ai);
										ai.isQueue = true;
										ai.action = 0;
										Work();
								}
						}
				}

				/// <summary>
				/// 工作房间
				/// </summary>
				public void Work()
				{
						// action 0 becomes 1, 1 is left as is, 2 only logs, and any other value
						// (CarBack leaves 3) clears the queue and entered flags and restores
						// performance.
						switch (ai.action)
						{
								case 0:
				                ai.action++;
								break;
								case 2:
										DebugGame.Log("归来" + ai.stateBacklog.ToString());
								break;
								case 1:
								break;
			  						   
								default:
												DebugGame.Log("离开" );
												ai.isEnterState = false;
												ai.isQueue = false;
						   						    ai.performance = true;
								break;
						}
				}

				public override void OnFixedUpdate()
				{
						// Nothing runs until IsWalkOut holds; once EnterCar removes the worker
						// from aIExplores, car workers stop here.
						if (ai.IsWalkOut)
						{
								if (ai.m_car != null)
								{
						 
										if (AIManager.Inst.aIExplores.Contains(ai))
										{
												WorkPrepare();
										}
								}
					  				else
								{
										if (!ai.IsLazy)
										{

                                           WorkLazzPrepare();
                                         }
										else
										{

												// lazyWaitingTime starts at 0, so the first move
												// comes right after WorkLazz; later moves come after
												// the random pause measured from arrival.
												if ((TimeManager.TimeTime - ai.lazyStartTime) >= ai.lazyWaitingTime && !ai.IsWaiting)
												{
														if (!isEmoj)
														{
																if (ai.emojTran == null)
																{
																		isEmoj = true;
																		ai.GetEmoj(19);    // 懒散emo
																}
														}
														else
														{
																ai.emojTran.GetChild(0).GetComponent<Animator>().SetTrigger("loop");
														}
														ai.GoNextLazzPoint();
												}
												else
												{
														// While IsWaiting, the next tick with IsWalkOut true
														// counts as arrival at the slack point.
														if (ai.IsWaiting)
														{
																ai.ArriveLazzPoint();
														}
												}
							 					 
										}
									 
								}
						}
				}

				public override void OnExit()
				{
						if (isEmoj)
						{
								ai.RecyleEmoj();
						}
						DebugGame.Log("离开");
						ai.isEnterState = false;
						ai.isQueue = false;
						ai.IsLazy = false;
						// Clearing the reference detaches the state, so a later OnEnter must
						// supply the worker again.
						ai = null;
				}
		}

 public bool IsLazy = false;
    public bool IsWaiting;
    /// <summary>
    /// Time of the last arrival, or of the slack start; the pause is measured from it.
    /// </summary>
    private float lazyStartTime;
    private float lazyWaitingTime;

    /// <summary>
    /// Slack destinations and the pause range; StandingTimes[0] and [1] are the lower and upper
    /// bounds.
    /// </summary>
    private string[] LazyPathPoints=GameProp.Inst.MyGameConfig.AIExploreSlackWorkPoint;
    private float[] StandingTimes = GameProp.Inst.MyGameConfig.AIExploreSlackWorkStandingTimes;

		/// <summary>
		/// Trip progress read by StateWork.Work: 1 after setting off or queueing, then 2 and 3 on
		/// return.
		/// </summary>
		private int action = 0;

		public bool IsQueue
		{
				get
				{
						return isQueue;
				}
		}

		private QuestTeamRoom m_workRoom;

		private AICar m_car;

		private AIExplorationEquipment m_Instrument;

		public AIExplorationEquipment M_Instrument
		{
				get
				{
						return m_Instrument;
				}
		}

		public void SetExplorationEquipment(AIExplorationEquipment _aiEE)
		{
				m_Instrument = _aiEE;
				if (m_Instrument != null)
				{
						bindingFacID = m_Instrument.Roomenuid;
				}
		}

		/// <summary>
		/// True while the worker rides the car; ChangeNextState does nothing then, and IsEmoj
		/// returns false.
		/// </summary>
		private bool exploreState = false;

		protected override bool IsEmoj()
		{
				return !exploreState;
		}

		public override void BindingRoom(byte _dorBaseRoom, byte _dorRoom, bool _isUp, byte _workRoom, int _facID)
		{
				base.BindingRoom(_dorBaseRoom, _dorRoom, _isUp, _workRoom, _facID);
				// The rebind resolves the room object and car, but only when both the work room
				// and the facility id are set.
				if (workRoom != 0 && bindingFacID != 0)
				{
						BindingRoom((byte)workRoom, bindingFacID);
				}
		}

		public void BindingRoom(byte _workRoom, int _facID)
		{
				workRoom = _workRoom;
				bindingFacID = _facID;
				m_workRoom = MapManagerProp.Inst.GetRoom(_workRoom) as QuestTeamRoom;
				m_car = AIManager.Inst.GetAICar(workRoom);
		}


		protected override void FitnessControlEnd()
		{
				// At zero fitness outside work the base handling runs; during work only the firing
				// record is written.
				if (fitness <= 0f)
				{
						if (wu != EmployeeActivityEnum.Work)
						{
								base.FitnessControlEnd();
								return;
						}
						AIManager.Inst.WriteAIHumanJsonFire(this);
				}
		}

		protected override void OnDie()
		{
				DebugGame.LogError("探索队AI:" + tran.name + "死亡");
				UnbundlingFacilities();
				base.OnDie();
		}

		protected override void WorkLazz(int _roomID)
		{
				IsLazy = true;
				lazyStartTime = TimeManager.TimeTime;
		}

    public void GoNextLazzPoint()
    {
        IsWaiting = true;
        string _str = endStr;
        // Points are redrawn until one differs from the current end point, so the list needs an
        // entry other than endStr. With StandingTimes {3, 8}, the pause falls between 3 and 8.
        while (_str == endStr)
        {
            _str = LazyPathPoints[UnityEngine.Random.Range(0, LazyPathPoints.Length)];
        }
        lazyWaitingTime = UnityEngine.Random.Range(StandingTimes[0], StandingTimes[1]);
        ChangeAnimWalk();
        // From inside a room it paths room to room; from an input point it paths from input toward
        // room 4.
        if (!endStr.Contains(PathStr.input.ToString()))
        {
            ResetFindWayRoom(_str);
        }
        else
        {
            ResetFindWay(PathStr.input.ToString(), _str, 4);
        }
    }



	public void ArriveLazzPoint()
    {
        IsWaiting = false;
        lazyStartTime = TimeManager.TimeTime;
        // Half the arrivals play the queue animation and half the stand animation.
        if (UnityEngine.Random.Range(0f, 1f)  < 0.5f )
        {
            ChangeAnim(AnimType.queue);
        }
        else
        {
            ChangeAnim(AnimType.stand);
        }
    }

		public void EnterCar()
		{
				// Leaves the queue and the aIExplores registry first, so StateWork stops steering
				// the hidden worker.
				MapManagerProp.Inst.GetRoom(workRoom).ExitQueue(this);
				exploreState = true;
				AIManager.Inst.aIExplores.Remove(this);
				Tran.gameObject.SetActive(false);
		}

		protected override void ChangeNextState(bool tableTime = false)
		{
				if (exploreState)
				{
						return;
				}

				if (wu == EmployeeActivityEnum.Work && TimeManager.Inst.H >= lastWorkH)
				{
						//健康度公式
						float _fitnessT = GameProp.Inst.GetIntervalFinal(AIManager.Inst.Fitness, config.fitnessDownSec, config.fitnessDown);
						DebugGame.Log("非战斗职业受伤概率" + AIManager.Inst.Fitness + ":" + _fitnessT + ":" + config.downFitness[1]);
						// Injury roll: with _fitnessT at 80, a draw above 80 (about one in five)
						// applies downFitness[1].
						if (UnityEngine.Random.Range(0f, 100f) > _fitnessT)
						{
								FitnessControl(config.downFitness[1], false, true);
						}
				}

				// A Play backlog wins outright; otherwise the state changes only if the doctor
				// visit was not started.
				if (stateBacklog == EmployeeActivityEnum.Play)
				{
						ChangeState(EmployeeActivityEnum.Play, false);
						return;
				}
				if (tableTime)
				{
						GoDoctorProtect();
				}

				if (!isGoToDoctor)
				{
						ChangeState(stateBacklog, false);
				}
		}
		public void CarBack()
		{
				exploreState = false;
				Tran.gameObject.SetActive(true);
				// Set to 2 for the log, then 3, so Work's default branch resets the queue flags.
				action = 2;
				DebugGame.Log(">>>>人归来" + action);
				action++;
				isEnterState = false;
				// Firing comes before death, and death before the normal next state.
				if (isFire)
				{
						ChangeState(EmployeeActivityEnum.Fire, false);
				}
				else if (fitness <= 0f)
				{
						ChangeState(EmployeeActivityEnum.Die, false);
						DebugGame.LogPurple("探索队：因健康度低于0去世" + Tran.name);
				}
				else
				{
						ChangeNextState();
				}
		}

		protected override void ResetBornPosWork()
		{
				base.ResetBornPosWork();
				wu = EmployeeActivityEnum.Play;
		}

		public override void Fire()
		{
				DebugGame.Log("被解雇了");
				isFire = true;
				BindingRemove();
				ClearOldWay();
				TimerOver();
				MapManagerProp.Inst.ControlMorale(3f, false);
				// During work the Fire state waits; CarBack applies it through isFire.
				if (wu != EmployeeActivityEnum.Work)
				{
						ChangeState(EmployeeActivityEnum.Fire, false);
				}

				UnbundlingFacilities();
		}

		protected override void UnbundlingFacilities()
		{
				if (m_Instrument != null)
				{
						m_Instrument.SetMeister(null);
						m_Instrument = null;
				}
		}


		protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
		{
				// A worker with no work room is killed, since reconnection cannot bind it.
				if (workRoom == 0)
				{
						Debug.LogError("账号人物信息错误!!!kill self" + tran);
						ChangeState(EmployeeActivityEnum.Die, false);
						return;
				}
				MapManagerProp.Inst.ExplorationBind(this);
				m_workRoom.RefreshExploreSuitNumber();
				if (TimeManager.Inst.rollbackState)
				{
						// A rollback sends the worker to play at its dorm room instead of
						// resuming.
						PathPoints[0] = PathStr.play.ToString() + "_" + dorRoom + "_" + 1;
						PathPoints[1] = dorBaseRoom.ToString();
						MyStateManager.TranslateTo<AIHuman.StatePlay>(this);
				}
				else
				{
						if (_state == EmployeeActivityEnum.Work )
						{
								// A working worker with a bound facility is put straight into the
								// hidden car, as if it had already left.
								if (workRoom != 0 && bindingFacID != 0)
								{
										m_car = AIManager.Inst.GetAICar(workRoom);
										PathPoints[0] = PathStr.endQ.ToString();
										PathPoints[1] = workRoom.ToString();
										isQueue = true;
										performance = true;
										m_car.WorkTimeHidden();
										m_car.TakeCar(this);
										EnterCar();
								}
								else
								{
										PathPoints[0] = 1.ToString();
										PathPoints[1] = 4.ToString();
										MyStateManager.TranslateTo<AIHuman.StatePlay>(this);
								}
						}
				   
						ReturnRecordPosition();
				  
						ChangeState(_state, true);
				}
		}
	
		/// <summary>
		/// 上车
		/// </summary>
		public void TakeCar()
		{
				// A sleeping worker does not board.
				if (wu != EmployeeActivityEnum.Sleep)
				{
						m_car.TakeCar(this);
				}
		}

		protected override void ChangeStateWork()
		{
				MyStateManager.TranslateTo<StateWork>(this);
		}
}
