/*
 * Probes connectivity by requesting a fixed web page from a temporary GameObject placed under the
 * main panel. Create builds the object, stores the callback, target and payload through SetData,
 * and starts CheckConn, which launches the CheckConnect coroutine. When the response has no error,
 * the callback receives the stored payload and the object destroys itself. Otherwise a no-network
 * alert appears whose handler runs CheckConn again, so the probe repeats until it succeeds.
 */
using UnityEngine;
using System.Collections;

public class CheckConnecting : MonoBehaviour
{
    public enum TestTarget
    { 
        GOOGLE,
        BAIDU,
        FY_LOCAL_NETWORK
    }  
  
    public WWWResLoader.LoadResBack m_SuccessCallBack = null;
    public object                   m_obj;
    public TestTarget m_TestTarget;
    public static CheckConnecting Create(TestTarget target, WWWResLoader.LoadResBack SuccessCallBack, object obj)
    {        
        GameObject go = new GameObject();
        go.name = "CheckConnecting";
        go.transform.parent = GData.m_MainPanel.transform;
        go.transform.localPosition = Vector3.zero;
        CheckConnecting check = go.AddComponent<CheckConnecting>();
        check.SetData(target, SuccessCallBack, obj);
        check.StartCoroutine("CheckConn");
        return check;
    }

    public void SetData(TestTarget target, WWWResLoader.LoadResBack SuccessCallBack, object obj)
    {        
        m_SuccessCallBack = SuccessCallBack;
        m_obj = obj;
        m_TestTarget = target;
    }

    public void CheckConn()
    {
        StartCoroutine("CheckConnect");
    }

    IEnumerator CheckConnect()
    {
        WWW request;

        // Only BAIDU has its own URL; GOOGLE and FY_LOCAL_NETWORK both request the google page.
        if (m_TestTarget == TestTarget.BAIDU)
            request = new WWW("https://www.baidu.com/");
        else
            request = new WWW("https://www.google.com");

        yield return request;

        if (request.isDone && string.IsNullOrEmpty(request.error))
        {
            Debug.Log("CheckConn true");
            if (m_SuccessCallBack != null)
            {
                m_SuccessCallBack(m_obj);
                Debug.Log("CheckConn true 2, is not null");
            }

            Destroy(gameObject);
        }
        else
        {
            // The object is kept alive on failure so the alert's retry can restart the coroutine
            // on it.
            AlertWnd.CreateNoNetworkVer(transform, new Vector3(0, 0, -1590), CheckConn);            
        }
    }
    /// <summary>
    /// Blocks the calling thread for three seconds, then reports success only if the request
    /// finished within that time with an empty error.
    /// </summary>
    public static bool IsInternetConnection(TestTarget target)
    {
        WWW request;

        if (target == TestTarget.BAIDU)
            request = new WWW("https://www.baidu.com/");
        else
            request = new WWW("https://www.google.com");

        System.Threading.Thread.Sleep(3000);
        DebugWnd.ShowLog("request.error:" + request.error);
        return request.isDone && string.IsNullOrEmpty(request.error);        
    }
}
