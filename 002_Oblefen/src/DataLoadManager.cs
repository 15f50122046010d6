/*
 * Loads prefabs by folder and name, trying Unity's Resources folder first and falling back to
 * assets held by WWWResLoader, and hands back an inactive instance. Callers shape the folder with
 * PrefixPath; LoadEx or the AsyncLoadSp coroutine then build the lookup name with GetBasePath and
 * GetRealPath, where the bMutiPack flag decides whether each asset sits in a subfolder of its own.
 * The asynchronous route reports through a pair of delegates and passes the caller's object
 * through untouched. InitTransform and UseLoadObject are static helpers used without an instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TELRELIN.Utils;
using System.Collections;
using UnityEngine;
using TELRELIN.Debug;


public class DataLoadManager : MonoBehaviour{

    public const string ATLAS_PATH = "ResDATA/ATLAS/";		
	public const string MERC_PATH = "ResDATA/MERC/";
    public const string MERC_BALL_PATH = "ResDATA/MERC_BALL/";
    public const string BATTLEBG_PATH = "ResDATA/BATTLEBG/";	
	public const string RESOURCE_PATH = "Assets/Resources/";
	public const string MERC_SD_PATH = "ResDATA/MERC_PIC/";
    public const string TALK_BG_PATH = "ResDATA/TALK_BG/";
    public const string ICON_PATH = "ResDATA/ICON/";
    public const string RESGUI_PATH = "ResGUI/";
    /// <summary>
    /// Created in Start when not assigned; ResetStringBuilder relies on it existing.
    /// </summary>
    public StringBuilder m_DataLoadStringBuilder;

    //***引换字符串，检查路径格式
    public static void PrefixPath( ref string pPath)
    {
        // Collapses doubled slashes and drops one trailing slash so paths can be joined with a
        // single '/', e.g. "ResDATA/SKILL/PIC/" becomes "ResDATA/SKILL/PIC".
        pPath = pPath.Replace("//","/");
        if (pPath.Length > 0 )
        {
            if (pPath.Substring(pPath.Length - 1 , 1) == "/")
            {
                pPath = pPath.Substring(0 , pPath.Length - 1);
            }
        }
    }
    //****基础路径在应用内外的区分以及多语言情况下路径的添加
    public static string GetBasePath(string pPath , bool bLang)
    {
        PrefixPath(ref pPath);
        if(bLang)
        {
            return pPath;
        }
        return pPath;

    }
    //****获得数据的真实路径
    public static string GetRealPath( string basePath, string dataName , bool bMutiPack)
    {

        // A multi-pack folder holds many assets directly; otherwise each asset has a subfolder of
        // its own name, e.g. base "ResDATA/MERC" and name "m1" give "ResDATA/MERC/m1".
        if (bMutiPack)
        {
            return basePath;
        }
        else
        {
            return basePath + "/" + dataName;
        }
    }

    public GameObject LoadEx(string dataPath, string dataName, bool bMutiPack)
    {
        GameObject returnObject = null;

        string basePath = GetBasePath(dataPath, false);
        string realPath = GetRealPath(basePath, dataName, bMutiPack);
        // Folder plus asset name, so without multi-pack the name appears twice, e.g.
        // "ResDATA/SKILL/PIC/4/4".
        string totalName = realPath + "/" + dataName;

        if (returnObject == null)
        {
            // Exceptions from either loader are logged and swallowed, so a failure shows only as a
            // null result.
            try
            {
                returnObject = (GameObject)Resources.Load(totalName, typeof(GameObject));
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }

        if (returnObject == null)
        {
            try
            {
                // Bundle fallback, searched under realPath for the lookup name with a ".prefab"
                // extension.
                returnObject = WWWResLoader.GetAssetGameObj(realPath, totalName + ".prefab");
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
            if (returnObject != null)
            {
                // A fresh instance is returned, not the asset; toggling active on then off lets it
                // go through activation once and leaves it inactive, so callers must call
                // SetActive(true) themselves.
                returnObject = Instantiate(returnObject) as GameObject;
                returnObject.SetActive(true);
                returnObject.SetActive(false);
                // Instances made from bundle assets are registered with the loader under their
                // bundle path; Resources instances are not.
                WWWResLoader.AddAssetLoadObj(realPath, returnObject);
            }
        }
        else
        {
            returnObject = Instantiate(returnObject) as GameObject;
            returnObject.SetActive(true);
            returnObject.SetActive(false);
        }

        // Null when neither Resources nor the bundle loader has the asset.
        return returnObject;
    }
    //*** 一次加载操作
    public void ResetStringBuilder()
    {
        // Clears the contents while keeping the builder's capacity.
        m_DataLoadStringBuilder.Length = 0;
    }
  
    void Start()
    {

        if (m_DataLoadStringBuilder == null)
        {
            m_DataLoadStringBuilder = new StringBuilder();
        }
    }

    public GameObject LoadParticleObject(string pName)
    {
        string pPath = "ResDATA/SKILL/PIC/";
        PrefixPath(ref pPath);
        GameObject dataObj = LoadEx(pPath, pName, false);
        if (dataObj != null)
        {
            if (dataObj.GetComponent<ParticleSystem>() != null)
            {
                // Reassigns the particle renderer's material to the shader that Shader.Find
                // returns for the same name; reading .material gives this renderer its own
                // material copy.
                dataObj.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.shader = Shader.Find(dataObj.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.shader.name);
            }
        }
        return dataObj;
    }
    public GameObject LoadObject(string pName , string pPath)
    {
        PrefixPath(ref pPath);
        // This overload treats the folder as multi-pack, so the asset is looked up as pPath/pName.
        GameObject dataObj = LoadEx(pPath, pName, true);
        return dataObj;
    }

    public GameObject LoadObject(string pName, string pPath, bool bMutiPack)
    {
        PrefixPath(ref pPath);
        GameObject dataObj = LoadEx(pPath, pName, bMutiPack);
        return dataObj;
    }

    public delegate void InnerAyncBackSp(AsyncLoadBackSp delback, GameObject res, object obj);
    public delegate void AsyncLoadBackSp(GameObject res, object obj);

    /// <summary>
    /// Coroutine form of LoadEx: Resources is still read synchronously, and only a bundle
    /// WWWResLoader already holds for realPath is read asynchronously; when none is found the
    /// callback gets null.
    /// </summary>
    public IEnumerator AsyncLoadSp(object obj, string dataPath, string dataName, InnerAyncBackSp innerback, AsyncLoadBackSp delback, bool bMutiPack)
    {
        GameObject returnObject = null;

        string basePath = GetBasePath(dataPath, false);
        string realPath = GetRealPath(basePath, dataName, bMutiPack);
        string totalName = realPath + "/" + dataName;

        try
        {
            returnObject = (GameObject)Resources.Load(totalName, typeof(GameObject));
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }

        if (returnObject == null)
        {
            WWWResLoader.ResObj aResObj = WWWResLoader.GetResObj(realPath);
            if (aResObj != null)
            {
                // isuse stays true for the whole asynchronous read and is cleared afterwards.
                aResObj.isuse = true;
                if (aResObj.asset != null)
                {
                    AssetBundleRequest aRequest;
                    aRequest = WWWResLoader.AsyncLoadAssetObj<GameObject>(aResObj.asset, totalName + ".prefab");
                    if (aRequest != null)
                    {
                        yield return aRequest;
                        if (aRequest.asset != null)
                        {
                            returnObject = Instantiate(aRequest.asset) as GameObject;
                            returnObject.SetActive(true);
                            returnObject.SetActive(false);
                            WWWResLoader.AddAssetLoadObj(realPath, returnObject);
                        }
                    }
                }
                aResObj.isuse = false;
            }
        }
        else
        {
            returnObject = Instantiate(returnObject) as GameObject;

            returnObject.SetActive(true);
            returnObject.SetActive(false);
        }

        // Reached on every path through the method, including a null result, so the caller hears
        // back once.
        innerback(delback, returnObject, obj);
        yield break;
    }

    public void AsyncLoadObjectSp( object obj , string pName , string pPath , AsyncLoadBackSp delback , bool bMutiPack = false)
    {
        // Same normalisation as PrefixPath.
        pPath = pPath.Replace("//" , "/");

        if(  pPath.Length > 0 )
        {
            if(pPath.Substring(pPath.Length - 1 , 1) == "/")
            {
                pPath = pPath.Substring(0 , pPath.Length - 1);
            }
        }

        InnerAyncBackSp innerback = new InnerAyncBackSp( AsyncLoadObjectSpBack);

        // StartCoroutine runs the body up to its first yield at once, so a Resources hit calls
        // delback before this method returns.
        StartCoroutine(AsyncLoadSp(obj , pPath, pName, innerback, delback, bMutiPack));
    }


    public void AsyncLoadObjectSpBack( AsyncLoadBackSp delback , GameObject res , object obj)
    {
        delback( res , obj);
    }

    //****初始化复制。Prefab
    public static void InitTransform(Transform aParent, Transform aTarget)
    {
        // Rotation is set in world space, while position and scale are local.
        aTarget.parent = aParent;
        aTarget.localPosition = Vector3.zero;
        aTarget.eulerAngles = Vector3.zero;
        aTarget.localScale = Vector3.one;
    }
    //*****直接使用Resouce 文件加载
    public static T UseLoadObject<T>( GameObject useObj , string name, string path) where T : Component
    {


        // Unlike LoadEx there is no per-asset subfolder: the name is simply path/name.
        string Name = path + "/" + name;

        GameObject dataObj = null;

        try
        {
            dataObj = (GameObject)Resources.Load(Name, typeof(GameObject));
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }

        if (dataObj == null)
        {
            try
            {
                dataObj = WWWResLoader.GetAssetGameObj(path, Name + ".prefab");
            }
            catch( Exception e)
            {
                Debug.Log(e.ToString());
            }

            if (dataObj == null)
            {
                Debug.Log("UseLoad fail: " + Name);
                return null ;
            }
            else
            {
                if (useObj != null)
                {
                    // Only on the bundle fallback is useObj registered with the loader under path.
                    WWWResLoader.AddAssetLoadObj(path, useObj);
                }
            }
        }
        if (dataObj != null)
        {
            // Reads the component from the loaded prefab asset itself; nothing is instantiated.
            return dataObj.GetComponent<T>();
        }

        return null;
    }
}
