using System.Linq;
using UnityEngine;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;

namespace Oblefen.Tasks
{
	/// <summary>
	/// The connection to the real-time battle server (B server). It is made when the map server
	/// answers C2M_BServer_Login with the battle server's address; the B2C replies go to the windows
	/// that wait for them.
	/// </summary>
	public class C2BTask : Task
	{
		public C2BNetworkTask m_C2BNetworkTask = null;

		// A test client's task drives no windows.
		private bool m_bFakeClient = false;

		public C2BTask(int priority) : base(TaskType.C2BTask, priority)
		{
		}

		/// <summary>
		/// The callers add a new task and then use the one GData finds by type, so a task added
		/// while another is running leaves at once.
		/// </summary>
		public override void OnAddTask()
		{
			if (GData.GetTask(TaskType.C2BTask) != this)
			{
				GData.ReleaseTask(this);
			}
		}

		public override void OnRelease()
		{
			if (m_C2BNetworkTask != null)
			{
				m_C2BNetworkTask.CloseConnect();
				m_C2BNetworkTask = null;
			}
		}

		public override void Update()
		{
			if (m_C2BNetworkTask != null)
			{
				m_C2BNetworkTask.Update();
			}
		}

		/// <summary>
		/// Connects to the battle server at ip:port, dropping any earlier connection.
		/// </summary>
		public void SetData(string ip, ushort port, bool bFakeClient)
		{
			m_bFakeClient = bFakeClient;
			if (m_C2BNetworkTask != null)
			{
				m_C2BNetworkTask.CloseConnect();
			}
			m_C2BNetworkTask = new C2BNetworkTask(this, ip, port);
			m_C2BNetworkTask.StartConnect();
		}

		#region Requests
		public void C2B_PVP_SignUp(long[] heroIDs)
		{
			C2B_PVP_SignUp send = new C2B_PVP_SignUp();
			send.aid = GData.PlayerParams.m_SelfData.login_id;
			send.lHeroID = heroIDs;
			send.bIsFakeData = m_bFakeClient;
			m_C2BNetworkTask.PostPacket(send);
		}

		public void C2B_CreateBattleRoomFunc(long[] heroIDs, BattleCalc.ImmediateRoomType type)
		{
			C2B_CreateBattleRoom send = new C2B_CreateBattleRoom();
			send.lAID = GData.PlayerParams.m_SelfData.login_id;
			send.type = (byte)type;
			send.lHeroID = heroIDs;
			m_C2BNetworkTask.PostPacket(send);
		}

		public void C2B_EnterBattleRoomFunc(long[] heroIDs, long roomID)
		{
			C2B_SearchBattleRoom send = new C2B_SearchBattleRoom();
			send.lAID = GData.PlayerParams.m_SelfData.login_id;
			send.lRoomID = roomID;
			send.lHeroID = heroIDs;
			m_C2BNetworkTask.PostPacket(send);
		}

		public void StopMatch()
		{
			C2B_StopBattleMatch send = new C2B_StopBattleMatch();
			send.lAID = GData.PlayerParams.m_SelfData.login_id;
			m_C2BNetworkTask.PostPacket(send);
			SetImmediateState(ImmediateWnd.BattleState.NONE);
		}

		public void CloseBattleRoom()
		{
			C2B_CloseBattleRoom send = new C2B_CloseBattleRoom();
			send.lAID = GData.PlayerParams.m_SelfData.login_id;
			m_C2BNetworkTask.PostPacket(send);
			SetImmediateState(ImmediateWnd.BattleState.NONE);
		}
		#endregion

		#region Replies
		/// <summary>
		/// Called by the connection when it is made: the player goes on to the immediate window,
		/// as the callers do when the connection already stands.
		/// </summary>
		public void OnConnected()
		{
			if (!m_bFakeClient && MainScreen.self != null)
			{
				MainScreen.self.BeforeOpenImmediateWnd();
			}
		}

		public void DeliveryPacket(ProtocolBase protocol)
		{
			if (m_bFakeClient)
			{
				return;
			}

			switch (protocol.ID)
			{
			case ProtocolID.B2C_PVP_SignUp:
				{
					B2C_PVP_SignUp recv = new B2C_PVP_SignUp();
					recv.Unpack(protocol.Data);
					// The search countdown of the immediate window runs to lTime.
					if (recv.cResult == (byte)B2C_PVP_SignUp.RESULT.SUCCESS && GeneralWnd<ImmediateWnd>.m_Self != null)
					{
						GeneralWnd<ImmediateWnd>.m_Self.m_SearchTimeTicks = recv.lTime;
						SetImmediateState(ImmediateWnd.BattleState.SEARCHBATTLE);
					}
				}
				break;

			case ProtocolID.B2C_CreateBattleRoom:
				{
					B2C_CreateBattleRoom recv = new B2C_CreateBattleRoom();
					recv.Unpack(protocol.Data);
					if (recv.cResult == (byte)B2C_CreateBattleRoom.RESULT.SUCCESS && GeneralWnd<ImmediateWnd>.m_Self != null)
					{
						GeneralWnd<ImmediateWnd>.m_Self.SetCreateObj(recv.lRoomID);
					}
				}
				break;

			case ProtocolID.B2C_SearchBattleRoom:
				{
					B2C_SearchBattleRoom recv = new B2C_SearchBattleRoom();
					recv.Unpack(protocol.Data);
					if (recv.cResult == (byte)B2C_SearchBattleRoom.RESULT.SUCCESS)
					{
						SetImmediateState(ImmediateWnd.BattleState.SEARCHROOM);
					}
					else if (recv.cResult == (byte)B2C_SearchBattleRoom.RESULT.NOROOM)
					{
						AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(10435));
					}
				}
				break;

			case ProtocolID.B2C_Immediate_matchResult:
				{
					B2C_Immediate_matchResult recv = new B2C_Immediate_matchResult();
					recv.Unpack(protocol.Data);
					if (recv.cResult == (byte)B2C_Immediate_matchResult.RESULT.SUCCESS && MainScreen.self != null)
					{
						SetImmediateState(ImmediateWnd.BattleState.NONE);
						GData.PlayerParams.lImmediateKey = recv.aThreadKey;

						// pBattle is this player's side, pMatchBattle the opponent's.
						CHero[] playerHeros = recv.pBattle.cPlayerHeros.Select((hero, index) => new CHero(hero, _WORKSHOPDATA_.GetTechBonus(recv.pBattle.uPlayerTechDataIDs), index, BattleCalc.TeamIndex(false))).ToArray();
						CHero[] enemyHeros = recv.pMatchBattle.cPlayerHeros.Select((hero, index) => new CHero(hero, _WORKSHOPDATA_.GetTechBonus(recv.pMatchBattle.uPlayerTechDataIDs), index, BattleCalc.TeamIndex(true))).ToArray();

						MainScreen.self.BeforeOpenImmediateBattleWnd(playerHeros, enemyHeros, recv.pBattle.uMapID, recv.pBattle.nSeed, recv.pBattle.uPlayerTechDataIDs, recv.pMatchBattle.uPlayerTechDataIDs, recv.bFirst, recv.pBattle.pName, recv.pMatchBattle.pName, recv.bRoomType);
					}
				}
				break;

			case ProtocolID.B2C_Immediate_Ready:
				{
					B2C_Immediate_Ready recv = new B2C_Immediate_Ready();
					recv.Unpack(protocol.Data);
					if (recv.cResult == (byte)B2C_Immediate_Ready.RESULT.SUCCESS)
					{
						if (GeneralWnd<BeforeImmediateFightWnd>.m_Self != null)
						{
							GeneralWnd<BeforeImmediateFightWnd>.m_Self.ImmediateReady();
						}
						else if (MainScreen.self != null && MainScreen.self.m_BattlePreLoadWnd != null)
						{
							MainScreen.self.m_BattlePreLoadWnd.ImmediateReady();
						}
					}
				}
				break;

			case ProtocolID.B2C_Immediate_GoRound:
				{
					B2C_Immediate_GoRound recv = new B2C_Immediate_GoRound();
					recv.Unpack(protocol.Data);
					if (MainScreen.self != null && MainScreen.self.m_BattleWnd != null)
					{
						MainScreen.self.m_BattleWnd.SetLimitTime(recv.lControlLimitTime);
					}
				}
				break;

			case ProtocolID.B2C_Immediate_Switch_Pos:
				{
					B2C_Immediate_Switch_Pos recv = new B2C_Immediate_Switch_Pos();
					recv.Unpack(protocol.Data);
					SetImmediateCmd(recv.teamCmds);
				}
				break;

			case ProtocolID.B2C_Immediate_RoundTimeEnd:
				{
					B2C_Immediate_RoundTimeEnd recv = new B2C_Immediate_RoundTimeEnd();
					recv.Unpack(protocol.Data);
					SetImmediateCmd(recv.teamCmds);
				}
				break;

			case ProtocolID.B2C_Immediate_Result:
				{
					// The fight's result, as the battle server saw it: the report shows it when the battle ends.
					B2C_Immediate_Result recv = new B2C_Immediate_Result();
					recv.Unpack(protocol.Data);
					if (MainScreen.self != null && MainScreen.self.m_BattleWnd != null)
					{
						MainScreen.self.m_BattleWnd.m_WinOrLose = recv.cResult == (byte)B2C_Immediate_Result.RESULT.WIN || recv.cResult == (byte)B2C_Immediate_Result.RESULT.DISCONNECTIONWIN;
					}
				}
				break;

			case ProtocolID.B2C_Immediate_Click_SKillUse:
				{
					B2C_Immediate_Click_SKillUse recv = new B2C_Immediate_Click_SKillUse();
					recv.Unpack(protocol.Data);
					SetImmediateCmd(recv.teamCmds);
				}
				break;

			default:
				Debug.Log("C2BTask: no window waits for " + protocol.ID);
				break;
			}
		}

		private void SetImmediateState(ImmediateWnd.BattleState state)
		{
			if (GeneralWnd<ImmediateWnd>.m_Self != null)
			{
				GeneralWnd<ImmediateWnd>.m_Self.m_BattleState = state;
			}
		}

		// The verified commands of the round are kept by the battle window, which runs them in turn.
		private void SetImmediateCmd(TeamCmdVerify[] teamCmds)
		{
			if (MainScreen.self != null && MainScreen.self.m_BattleWnd != null)
			{
				MainScreen.self.m_BattleWnd.m_ImmediateCmd = teamCmds;
				MainScreen.self.m_BattleWnd.m_ImmediateTeamCmd.AddRange(teamCmds.Select(cmd => new TeamCmd((BattleCmd)cmd.cBCmd, cmd.cActTeam, (CTeamPos)cmd.cActTeamPos, cmd.cTargetTeam, (CTeamPos)cmd.cTargetTeamPos, cmd.bubbleIndex)));
			}
		}
		#endregion
	}

	/// <summary>
	/// The battle server's TCP client: it hands what arrives to its C2BTask.
	/// </summary>
	public class C2BNetworkTask : TcpClientTask
	{
		private C2BTask m_Task;

		public C2BNetworkTask(C2BTask task, string IP, ushort port) : base(IP, port)
		{
			m_Task = task;
		}

		public override void OnConnect(object sender, ConnectedEventArgs e)
		{
			base.OnConnect(sender, e);
			if (e.result == ConnectedResult.Success)
			{
				m_Task.OnConnected();
			}
		}

		public override void DeliveryPacket(ProtocolBase protocolBase)
		{
			m_Task.DeliveryPacket(protocolBase);
		}
	}
}
