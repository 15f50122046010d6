/*
 * Plays background music, short effects and voice clips through Unity AudioSources, requesting
 * each clip through GData.wwwResLoader and then reading it from Resources or a loaded bundle.
 * SoundLoadData turns a name, folder and pack flag into the paths the loaders need; SoundPlayer
 * requests the load and, in its callback, replaces its previous GameObject with a new AudioSource
 * under the main GUI camera. Music and voice each reuse a single player, so a new request replaces
 * the old clip, while every effect gets its own player in PlayerList, which Update prunes once
 * loading is over and playback has stopped. InitializeSound must run before music or voice can
 * play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Utils;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

//******音乐播放系统，由于unity的缺陷，不能随意的播放跳转音乐，为了实现游戏中的音乐系统，我封装了播放接口
public class SoundManager : MonoBehaviour
{

    public const string VOICE_PATH = "ResDATA/VOICE";
    public const string VOICE_PATH_CH = "_CH";
    public const string SOUND_PATH = "ResDATA/SOUND";
    public const string BGM_PATH = "ResDATA/BGM";

    public class SoundLoadData
    {
        public string name;
        /// <summary>
        /// Extension appended in pWWWName; kept unless the five-argument constructor sets another.
        /// </summary>
        public string fname = "mp3";//音效文件名称
        public string path;//音效相对路径
        public bool isLoop;//音效是否循环
        public bool isMutiPack;//是否在资源包中

        public SoundLoadData(string t_name, string t_path, bool t_isLoop, bool t_isMutiPack)
        {
            name = t_name;
            path = t_path;
            isLoop = t_isLoop;
            isMutiPack = t_isMutiPack;

            // Same normalisation as DataLoadManager.PrefixPath: doubled slashes collapsed and one
            // trailing slash dropped.
            path = path.Replace("//", "/");
            if (path.Length > 0)
            {
                if (path.Substring(path.Length - 1, 1) == "/")
                {
                    path = path.Substring(0, path.Length - 1);
                }
            }
        }
        public SoundLoadData(string t_name, string t_fname, string t_path, bool t_isLoop, bool t_isMutiPack)
        {
            name = t_name;
            fname = t_fname;
            path = t_path;
            isLoop = t_isLoop;
            isMutiPack = t_isMutiPack;

            path = path.Replace("//", "/");
            if (path.Length > 0)
            {
                if (path.Substring(path.Length - 1, 1) == "/")
                {
                    path = path.Substring(0, path.Length - 1);
                }
            }
        }

        /// <summary>
        /// With isMutiPack the folder itself is the resource; otherwise the name's own subfolder
        /// is.
        /// </summary>
        public WWWResLoader.WWWRes GetWWWRes()
        {
            if (isMutiPack)
            {
                return (new WWWResLoader.WWWRes(path, path));
            }
            else
            {
                return (new WWWResLoader.WWWRes(path + "/" + name, path + "/" + name));
            }
        }

        /// <summary>
        /// Resources path: name "click_next" in "ResDATA/SOUND" gives "ResDATA/SOUND/click_next"
        /// when multi-pack and "ResDATA/SOUND/click_next/click_next" when not.
        /// </summary>
        public string pLocalPath
        {
            get
            {
                if (isMutiPack)
                {
                    return path + "/" + name;
                }
                else
                {
                    return path + "/" + name + "/" + name;
                }
            }
        }

        public string pWWWPath
        {
            get
            {
                if (isMutiPack)
                {
                    return path;
                }
                else
                {
                    return path + "/" + name;
                }
            }
        }

        /// <summary>
        /// Name inside the bundle with its extension, e.g. "ResDATA/SOUND/click_next.mp3" in the
        /// multi-pack case.
        /// </summary>
        public string pWWWName
        {
            get
            {
                if (isMutiPack)
                {
                    return path + "/" + name + "." + fname;
                }
                else
                {
                    return path + "/" + name + "/" + name + "." + fname;
                }
            }
        }
    }
    //***播放器构造
    public class SoundPlayer
    {
        public enum SoundType : byte
        {
            //*** 音乐
            BGM = 1,
            //***音效
            SOUND = 2,
            //***声音
            VOICE = 3,
        };

        //*** 音效的source 接口
        public AudioSource SoundSource;
        //*** 音效正在加载
        public bool bLoading;
        /// <summary>
        /// The request most recently passed to LoadSound; callbacks for any other request are
        /// ignored.
        /// </summary>
        public SoundManager.SoundLoadData sldata;
        public SoundType type;


        public SoundPlayer(SoundType t_type)
        {
            bLoading = false;
            type = t_type;
        }
        //*** 音效加载接口
        public void LoadSound(SoundManager.SoundLoadData t_sldata)
        {
            if (t_sldata == null)
            {
                return;
            }

            // Stays true until PlaySound finishes or gives up, which keeps CheckDestroyPlayer from
            // dropping the player mid-load.
            bLoading = true;
            sldata = t_sldata;
            WWWResLoader.LoadResBack pSoundLoadedFun = PlaySound;
            GData.wwwResLoader.LoadRes(sldata.GetWWWRes(), false, pSoundLoadedFun, sldata);

        }
        //####播放###
        private void PlaySound(System.Object obj)
        {
            SoundManager.SoundLoadData t_ssdata = null;
            t_ssdata = obj as SoundManager.SoundLoadData;
            // A newer LoadSound has replaced sldata, so this stale result is dropped and only the
            // latest request plays.
            if (sldata != t_ssdata)
            {
                return;
            }
            if (t_ssdata == null)
            {
                bLoading = false;
                return;
            }

            AudioClip sound = null;

            try
            {
                // Resources first, the bundle second; if neither has the clip the player keeps its
                // current source.
                sound = (AudioClip)Resources.Load(sldata.pLocalPath, typeof(AudioClip));
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

            if (sound == null)
            {
                sound = WWWResLoader.GetAssetAudioClip(sldata.pWWWPath, sldata.pWWWName);
                if (sound == null)
                {
                    bLoading = false;
                    return;
                }
                else
                {
                    // The old source is destroyed only once a new clip is ready, so the previous
                    // sound plays on until then.
                    DestroySound();
                    GameObject Go = new GameObject("SoundPlayer(" + type.ToString() + ")");
                    // New source objects hang under the main GUI camera at zero offset through
                    // InitTransform.
                    DataLoadManager.InitTransform(GData.m_MainGUICamera.transform, Go.transform);
                    SoundSource = Go.AddComponent<AudioSource>();

                    //**对象挂在ResMgr下
                    WWWResLoader.AddAssetLoadObj(sldata.pWWWPath, SoundSource.gameObject);
                }
            }
            else
            {
                DestroySound();
                GameObject Go = new GameObject("SoundPlayer(" + type.ToString() + ")");
                DataLoadManager.InitTransform(GData.m_MainGUICamera.transform, Go.transform);
                SoundSource = Go.AddComponent<AudioSource>();
            }

            //*** 附加数据到音效
            SoundSource.clip = sound;
            SoundSource.loop = sldata.isLoop;
            if (type == SoundType.BGM)
            {
                // Volume comes from the shared static level for this player's type.
                SoundSource.volume = m_Bgm_Volume;
            }
            else if (type == SoundType.SOUND)
            {
                SoundSource.volume = m_Sound_Volume;
            }
            else if (type == SoundType.VOICE)
            {
                SoundSource.volume = m_Voice_Volume;
            }

            SoundSource.Play();
            bLoading = false;
        }

        public void DestroySound()
        {
            if (SoundSource == null)
            {
                return;
            }
            SoundSource.Stop();

            //*** 目前音效只保留一个对象，新的就删除旧的
            GameObject.Destroy(SoundSource.gameObject);
        }
    }

    public SoundPlayer BgmPlayer;
    public SoundPlayer VoicePlayer;

    /// <summary>
    /// Static, so the levels are shared by every SoundManager and read by the nested SoundPlayer;
    /// InitializeSound replaces these starting values.
    /// </summary>
    private static float m_Bgm_Volume = 0.6f;    //***音乐的音量大小
    private static float m_Sound_Volume = 0.4f;  //***音效的音量大小
    private static float m_Voice_Volume = 0.7f;   //***语音的音量大小
    private static string m_Voice_Path = String.Empty;

    public float BgmVolume
    {
        get { return m_Bgm_Volume; }

        // Also applies the level to music already playing, if any.
        set
        {
            m_Bgm_Volume = value;
            if (BgmPlayer != null && BgmPlayer.SoundSource != null)
            {
                BgmPlayer.SoundSource.volume = m_Bgm_Volume;
            }
        }
    }

    public float SoundVolume
    {
        get { return m_Sound_Volume; }

        set
        {
            m_Sound_Volume = value;
            // Only effect players in PlayerList are updated; music and voice keep their own
            // levels.
            foreach (SoundPlayer sp in PlayerList)
            {
                if (sp == null)
                {
                    continue;
                }
                if (sp.SoundSource != null)
                {
                    sp.SoundSource.volume = m_Sound_Volume;
                }
            }
        }
    }

    public float VoiceVolume
    {
        get { return m_Voice_Volume; }

        set
        {
            m_Voice_Volume = value;
            if (VoicePlayer != null && VoicePlayer.SoundSource != null)
            {
                VoicePlayer.SoundSource.volume = m_Voice_Volume;
            }
        }
    }

    public string VoicePath
    {
        get { return m_Voice_Path; }

        set
        {
            m_Voice_Path = value;
        }
    }

    /// <summary>
    /// One player per effect request, from PlaySound until CheckDestroyPlayer removes it.
    /// </summary>
    public List<SoundPlayer> PlayerList = new List<SoundPlayer>();

    void Update()
    {
        CheckDestroyPlayer();
    }
    // *** 读取保存的值
    public void InitializeSound()
    {
        // Saved levels default to 1 when nothing is stored. The players are created here, so
        // PlayBgm and PlayVoice do nothing before this runs.
        BgmVolume = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BGMValue.ToString(), 1f);
        SoundVolume = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.SEValue.ToString(), 1f);
        VoiceVolume = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.VoiceValue.ToString(), 1f);
        BgmPlayer = new SoundPlayer(SoundPlayer.SoundType.BGM);
        VoicePlayer = new SoundPlayer(SoundPlayer.SoundType.VOICE);
    }

    //音乐
    public SoundLoadData GetBgmPlaying()
    {
        // Null before InitializeSound or before any music was requested.
        if (BgmPlayer != null && BgmPlayer.sldata != null)
        {
            return BgmPlayer.sldata;
        }
        return null;
    }

    //*** 播放背景音乐
    public void PlayBgm(SoundManager.SoundLoadData t_sldata)
    {
        if (BgmPlayer != null)
        {
            // Compares by reference, so an equal but separate SoundLoadData reloads the music.
            if (BgmPlayer.sldata != null && t_sldata == BgmPlayer.sldata)
            {
                return;
            }
            BgmPlayer.LoadSound(t_sldata);
        }
    }
    public void PlayLvUpTake()
    {
        PlayBgm("05_lvup_take01", BGM_PATH, false);
    }
    public void PlayCharaTake()
    {
        PlayBgm("04_chara_take01", BGM_PATH, false);
    }
    //***播放MP3背景音乐
    public void PlayBgm(string t_name, string t_path = BGM_PATH, bool t_isMutiPack = false)
    {
        if (t_path.Substring(t_path.Length - 1, 1) == "/")
        {
            t_path = t_path.Substring(0, t_path.Length - 1);
        }
        if (BgmPlayer != null)
        {
            // Same name and folder as the current music means no restart; pack flag and extension
            // are not compared.
            if (BgmPlayer.sldata != null && BgmPlayer.sldata.name == t_name && BgmPlayer.sldata.path == t_path)
            {
                return;
            }
            // Music is always looped.
            SoundManager.SoundLoadData data = new SoundLoadData(t_name, t_path, true, t_isMutiPack);
            BgmPlayer.LoadSound(data);
        }
    }
    //****播放ME***
    public void PlayBgm(string t_name, string t_fname, string t_path, bool t_isMutiPack)
    {
        if (t_path.Substring(t_path.Length - 1, 1) == "/")
        {
            t_path = t_path.Substring(0, t_path.Length - 1);
        }
        if (BgmPlayer != null)
        {
            if (BgmPlayer.sldata != null && BgmPlayer.sldata.name == t_name && BgmPlayer.sldata.path == t_path)
            {
                return;
            }
            SoundManager.SoundLoadData sldata = new SoundLoadData(t_name, t_fname, t_path, true, t_isMutiPack);
            BgmPlayer.LoadSound(sldata);
        }
    }
    //***停止音乐播放
    public void StopBgm()
    {
        // Stops playback without clearing sldata, so a later PlayBgm with the same name and folder
        // returns without restarting it.
        if (BgmPlayer != null && BgmPlayer.SoundSource != null)
        {
            BgmPlayer.SoundSource.Stop();
        }
    }


    //***检查音效对象，如果音效关闭，删除对象
    private void CheckDestroyPlayer()
    {
        // Iterates over a copy so entries can be removed during the loop.
        foreach (SoundPlayer sp in PlayerList.ToArray())
        {
            if (sp == null)
            {
                PlayerList.Remove(sp);
                continue;
            }

            // Kept while loading or playing; a finished source is destroyed, and a player whose
            // load failed has no source and is simply removed.
            if (sp.bLoading)
            {
                continue;
            }

            if (sp.SoundSource != null)
            {
                if (sp.SoundSource.isPlaying)
                {
                    continue;
                }
                else
                {
                    sp.DestroySound();
                }
            }

            PlayerList.Remove(sp);
        }
    }
    //音效
    public void PlayFacilitieClose()
    {
        PlaySound("facilitie_close");
    }

    public void PlayFacilitieOpen()
    {
        PlaySound("facilitie_open");
    }

    public void PlayTipConfirm()
    {
        PlaySound("tip_confirm");
    }

    public void PlayClickDoor()
    {
        PlaySound("click_door");
    }

    public void PlayClickCancel()
    {
        PlaySound("click_cancel");
    }

    public void PlayClickNext()
    {
        PlaySound("click_next");
    }

    //***播放MP3音效
    public void PlaySound(string t_name, string t_path = SOUND_PATH, bool t_isMutiPack = true)
    {
        if (t_path.Substring(t_path.Length - 1, 1) == "/")
        {
            t_path = t_path.Substring(0, t_path.Length - 1);
        }

        SoundManager.SoundLoadData s_data = new SoundLoadData(t_name, t_path, false, t_isMutiPack);

        // Each effect gets a new player, so effects overlap instead of replacing each other.
        SoundPlayer sp = new SoundPlayer(SoundPlayer.SoundType.SOUND);
        PlayerList.Add(sp);
        sp.LoadSound(s_data);
    }
    //***播放WAV音效
    public void PlaySound(string t_name, string t_fname, string t_path, bool t_isMutiPack)
    {
        if (t_path.Substring(t_path.Length - 1, 1) == "/")
        {
            t_path = t_path.Substring(0, t_path.Length - 1);
        }

        SoundManager.SoundLoadData s_data = new SoundLoadData(t_name, t_fname, t_path, false, t_isMutiPack);

        SoundPlayer sp = new SoundPlayer(SoundPlayer.SoundType.SOUND);
        PlayerList.Add(sp);
        sp.LoadSound(s_data);
    }

    //***播放MP3声效***
    public void PlayVoice(string t_name, string t_KeyFolder, bool t_isMutiPack = true)
    {
        // An empty key folder plays nothing.
        if (t_KeyFolder == String.Empty)
        {
            return;
        }
        // e.g. key folder "k" with VoicePath "_CH" gives "ResDATA/VOICE/k_CH" once the trailing
        // slash is trimmed.
        string t_path = VOICE_PATH+"/"+ t_KeyFolder+VoicePath+"/";
        if (t_path.Substring(t_path.Length - 1, 1) == "/")
        {
            t_path = t_path.Substring(0, t_path.Length - 1);
        }
        // Falls back to the plain key folder when the _GAMEDATA_ lookup for the suffixed path
        // returns null and the CHANGE_VOICE_SYSTEM switch is on.
        if (_GAMEDATA_<string, TELRELIN.GameData._VERSION_>.GetData(t_path) == null && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CHANGE_VOICE_SYSTEM))
            t_path = VOICE_PATH +"/"+ t_KeyFolder;
        if (VoicePlayer != null)
        {
            // Voice never loops, and unlike music a repeated request is not skipped.
            SoundManager.SoundLoadData data = new SoundLoadData(t_name, t_path, false, t_isMutiPack);
            VoicePlayer.LoadSound(data);
        }
    }
    //****播放wav声效***
    public void PlayVoice(string t_name, string t_fname, string t_path, bool t_isMutiPack)
    {
        // Unlike the other PlayVoice, the path is used as given, with no suffix or fallback.
        if (t_path.Substring(t_path.Length - 1, 1) == "/")
        {
            t_path = t_path.Substring(0, t_path.Length - 1);
        }
        if (VoicePlayer != null)
        {
            SoundManager.SoundLoadData sldata = new SoundLoadData(t_name, t_fname, t_path, false, t_isMutiPack);
            VoicePlayer.LoadSound(sldata);
        }
    }
}
