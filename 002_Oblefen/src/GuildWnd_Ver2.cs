/*
 * Runs the main guild window. Init fills the name, level, boards and notice labels from
 * GData.PlayerParams and MainScreen counters, and shows controls according to the player's guild
 * role and the guild flags. Start wires each button. Most buttons either post a request packet or
 * ask MainScreen to open another window. Recruit and bulletin edits wait in a coroutine until the
 * input loses focus, then check the text against the word filters before sending it. Renaming goes
 * through an InputWnd whose confirm callback applies the same kinds of checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;
using GameData = TELRELIN.GameData;


public class GuildWnd_Ver2 : GeneralWnd<GuildWnd_Ver2>
{
    public GameObject m_EditRecruitBtn;
    public GameObject m_EditBulletinBtn;

    public GameObject m_GuildMemberBtn;
    public GameObject m_GuildMessageBtn;
    public GameObject m_GuildMoneyTreeBtn;
    public GameObject m_GuildWorkShopBtn;
    public GameObject m_GuildMissionBtn;
    public GameObject m_GetRewardBtn;
	public GameObject m_OpenGuildListBtn;
	public GameObject m_SetAutoJoinBtn;
    public GameObject m_AutoJoinBtnSprite;
    public GameObject m_Rename;

    public UILabel m_GuildName;
    public UILabel m_GuildLevel;
    public UILabel m_GuildRecruitLabel;
    public UILabel m_GuildBulletinLabel;
    public UILabel m_GuildAskerNumLabel;
    public UILabel m_GuildNewMsgLabel;

    public UISprite m_MissionBtnSprite;

    public UIInput m_RecruitInput;
    public UIInput m_BulletinInput;

    public InputWnd m_InputRenameWnd = null;


    public void Init()
    {
        // Member types 100 and 99 get the edit buttons for both boards; every other type has them
        // hidden.
        if (GData.PlayerParams.m_GuildMyInfo.cType == 100 || GData.PlayerParams.m_GuildMyInfo.cType == 99)
        {
            m_EditRecruitBtn.SetActive(true);
            m_EditBulletinBtn.SetActive(true);
        }
        else
        {
            m_EditRecruitBtn.SetActive(false);
            m_EditBulletinBtn.SetActive(false);
        }
        m_GuildName.text = GData.PlayerParams.m_GuildInfo.pName;

        // When CheckCountry_CH is true, a "." is placed between the level prefix and the number.
        if(!GData.CheckCountry_CH())
            m_GuildLevel.text = GameData._STRINGDATA_.GetString(177) + GData.PlayerParams.m_GuildInfo.cLevel;
        else
            m_GuildLevel.text = GameData._STRINGDATA_.GetString(177) + "." + GData.PlayerParams.m_GuildInfo.cLevel;

        // An empty board shows a placeholder string instead of blank text.
        m_GuildRecruitLabel.text = GData.PlayerParams.m_GuildInfo.sRecruitBoard == string.Empty ? GameData._STRINGDATA_.GetString(2430) : GData.PlayerParams.m_GuildInfo.sRecruitBoard;
        m_GuildBulletinLabel.text = GData.PlayerParams.m_GuildInfo.sBulletinBoard == string.Empty ? GameData._STRINGDATA_.GetString(2431) : GData.PlayerParams.m_GuildInfo.sBulletinBoard;
        // These labels show a fixed notice string only when a count is nonzero; no number is
        // displayed.
        m_GuildAskerNumLabel.text = MainScreen.self.m_GuildApplyNum == 0 ? string.Empty : GameData._STRINGDATA_.GetString(7048);
        m_GuildNewMsgLabel.text = MainScreen.self.m_NoReadGuildMsgCount == 0 ? string.Empty : GameData._STRINGDATA_.GetString(7049);

        m_MissionBtnSprite.color = GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.GUILDMISSION_SYSTEM) ? Color.white : Color.gray; 
        // Renaming is offered only to the leader, and only when bit 0 of the guild flag is set.
        m_Rename.SetActive(GData.PlayerParams.m_GuildInfo.bLeader && (GData.PlayerParams.m_GuildInfo.flag & 1) > 0);
		m_SetAutoJoinBtn.SetActive (GData.PlayerParams.m_GuildInfo.bLeader);
        m_AutoJoinBtnSprite.SetActive(GData.PlayerParams.m_GuildInfo.bAutoJoin);
    }

    protected void OnRename()
    {
        // Destroys any earlier rename window first, so only one exists at a time.
        if (m_InputRenameWnd != null) Destroy(m_InputRenameWnd.gameObject);

        m_InputRenameWnd = InputWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1510f), GameData._STRINGDATA_.GetString(8011),
            GameData._STRINGDATA_.GetString(5481), GameData._STRINGDATA_.GetString(5482) ,RenameComfirm, null, 8);
    }

    /// <summary>
    /// The SQL-word check runs first and has its own message. Empty, filtered or reserved names
    /// share message 5605. Only a name that passes all of these is sent.
    /// </summary>
    protected void RenameComfirm(string new_name)
    {
        if (Utility.IsSQLFilterWord(new_name))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), GameData._STRINGDATA_.GetString(52), null, false);
            return;
        }

        if (new_name == string.Empty || GameData._GAMEDATA_.IsFilterWord(new_name) || GameData._GAMEDATA_.IsReservedWord(new_name))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f),
                GameData._STRINGDATA_.GetString(5605), null, false);
            return;
        }


        C2M_RenameGuild ptl = new C2M_RenameGuild();
        ptl.name = new_name;

        NetworkTask.PostPacket(ptl);
    }

    /// <summary>
    /// Pulses the rename button. MakePixelPerfect resets the sprite to its native size each frame,
    /// so the factor, which runs between 0.9 and 1.0, is applied to a fresh size instead of
    /// compounding.
    /// </summary>
    protected void Update()
    {
        if (m_Rename.activeSelf == true)
        {
            UISprite spr = m_Rename.GetComponentInChildren<UISprite>();
            spr.MakePixelPerfect();
            spr.transform.localScale = spr.transform.localScale * (0.95f + Mathf.Sin(Time.time * 5f) * 0.05f);
        }
    }

    void Start()
    {
        SetBtn();
    }

    private void SetBtn()
    {
        UIEventListener.Get(m_EditRecruitBtn).onClick += OnEditRecruit;
        UIEventListener.Get(m_EditBulletinBtn).onClick += OnEditBulletin;

        UIEventListener.Get(m_GuildMemberBtn).onClick += OpenGuildMemberWnd;
        UIEventListener.Get(m_GuildMessageBtn).onClick += OpenGuildMessageWnd;
        UIEventListener.Get(m_GuildMoneyTreeBtn).onClick += ClickMoneyTreeWnd;
        UIEventListener.Get(m_GuildWorkShopBtn).onClick += ClickGuildWorkShopWnd;
        UIEventListener.Get(m_GuildMissionBtn).onClick += OpenGuildMissionWnd;
        UIEventListener.Get(m_GetRewardBtn).onClick += OnGetReward;
		UIEventListener.Get(m_OpenGuildListBtn).onClick += OpenGuildListBtn;
		UIEventListener.Get(m_SetAutoJoinBtn).onClick += SetAutoJoinBtn;
    }

    void OnEditRecruit(GameObject obj)
    {
        StartCoroutine("EditRecruitCo");
    }

    /// <summary>
    /// Fills the input with the current board, then waits frame by frame until the input loses
    /// focus. If it is not selected when this starts, the text is checked and sent at once. Empty
    /// text is not rejected here, unlike in RenameComfirm.
    /// </summary>
    IEnumerator EditRecruitCo()
    {
        m_RecruitInput.text = GData.PlayerParams.m_GuildInfo.sRecruitBoard;

        while (m_RecruitInput.selected)
        {
            yield return null;
        }

		if (Utility.IsSQLFilterWord(m_RecruitInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), GameData._STRINGDATA_.GetString(52), null, false);
            yield break;
        }

        if (GameData._GAMEDATA_.IsFilterWord(m_RecruitInput.text) || GameData._GAMEDATA_.IsReservedWord(m_RecruitInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), GameData._STRINGDATA_.GetString(5605), null, false);
            yield break;
        }

        C2M_SetRecruitBoard c2g_SetRecruitBoard = new C2M_SetRecruitBoard();
        c2g_SetRecruitBoard.sContents = m_RecruitInput.text;
        NetworkTask.PostPacket(c2g_SetRecruitBoard);
    }

    void OpenGuildMemberWnd(GameObject obj)
    {
        MainScreen.self.OpenGuildMember();
    }

    void OpenGuildMessageWnd(GameObject obj)
    {
        MainScreen.self.OpenGuildMessage();
    }

	void OpenGuildListBtn(GameObject obj)
	{
		MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.GUILD_WND);
	}

	void SetAutoJoinBtn(GameObject obj)
	{
		C2M_SetAutoJoinSwitch c2g_SetAutoJoinSwitch = new C2M_SetAutoJoinSwitch ();
		NetworkTask.PostPacket (c2g_SetAutoJoinSwitch);
	}

    void OnEditBulletin(GameObject obj)
    {
        StartCoroutine("EditBulletinCo");
    }

    /// <summary>
    /// Same flow as EditRecruitCo, but for the bulletin board and its input.
    /// </summary>
    IEnumerator EditBulletinCo()
    {
        m_BulletinInput.text = GData.PlayerParams.m_GuildInfo.sBulletinBoard;

        while (m_BulletinInput.selected)
        {
            yield return null;
        }

		if (Utility.IsSQLFilterWord(m_BulletinInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), GameData._STRINGDATA_.GetString(52), null, false);
            yield break;
        }

        if (GameData._GAMEDATA_.IsFilterWord(m_BulletinInput.text) || GameData._GAMEDATA_.IsReservedWord(m_BulletinInput.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), GameData._STRINGDATA_.GetString(5605), null, false);
            yield break;
        }

        C2M_SetBulletinBoard c2g_SetBulletinBoard = new C2M_SetBulletinBoard();
        c2g_SetBulletinBoard.sContents = m_BulletinInput.text;
        NetworkTask.PostPacket(c2g_SetBulletinBoard);
    }
    void ClickMoneyTreeWnd(GameObject obj)
    {
        C2M_EnablePlayMoneyTree c2g_PlayMoneyTree = new C2M_EnablePlayMoneyTree();
        NetworkTask.PostPacket(c2g_PlayMoneyTree);
    }

    void ClickGuildWorkShopWnd(GameObject obj)
    {
        C2M_GetGuildTechDBData c2g_kGuildTechDBData = new C2M_GetGuildTechDBData();
        c2g_kGuildTechDBData.result = 1;
        NetworkTask.PostPacket(c2g_kGuildTechDBData);
    }

    void OpenGuildMissionWnd(GameObject obj)
    {
        // The mission window needs the guild-mission switch on and a guild level of at least 5;
        // each failed check shows its own alert and stops.
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.GUILDMISSION_SYSTEM) == false)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), GameData._STRINGDATA_.GetString(2429), null, false);
            return;
        }

        if(GData.PlayerParams.m_GuildInfo.cLevel < 5)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), String.Format(GameData._STRINGDATA_.GetString(2428), (byte)5), null, false);
            return;
        }

        MainScreen.self.OpenGuildMission();
    }

    void OnGetReward(GameObject obj)
    {
        C2M_GetGuildCommission c2g_GetGuildCommission = new C2M_GetGuildCommission();
        NetworkTask.PostPacket(c2g_GetGuildCommission);
    }
}
