/*
 * Bridges the game to a native Android helper for real-name identity checks and play limits for
 * minors, and keeps a local PlayerPrefs flag that records a successful check. Requests go out as
 * static calls through AndroidJavaClass. Results come back as instance methods on the single
 * persistent GameObject that Create makes. DoAuthentication parks its callbacks in static fields
 * until IdAuthSuccess or IdAuthFailed runs. The restriction handlers wait 3.1 seconds before they
 * open a window or a floating tip through UIManager.
 */
using System.Collections;
using OPS.Obfuscator.Attribute;
using UnityEngine;

[DoNotObfuscateClass]
public class AntiAddictSystem : MonoBehaviour
{
    /// <summary>
    /// Set by the first Create call; any later Create call returns early, so only one such object
    /// is made.
    /// </summary>
    static AntiAddictSystem Inst;

    /// <summary>
    /// A stored value of 1 under this key marks a successful check on this device; IdAuthSuccess
    /// writes 1 and ClearData writes 0.
    /// </summary>
    const string IsAuthenticationName = "IsAuthenticationName";

    /// <summary>
    /// Held until the matching result handler runs; a new DoAuthentication call replaces both, so
    /// only the latest caller hears the result.
    /// </summary>
    static System.Action DoAuthentication_Success;
    static System.Action DoAuthentication_Failed;

    //----------------------
    //创建 保留游戏对象 可监听游戏消息来保留当前场景不会销毁
    public static void Create()
    {
        if (Inst != null) { return; }
        var obj = new GameObject("AntiAddictSystem");
        Inst = obj.AddComponent<AntiAddictSystem>();
    }
    void Awake()
    {
        // Keeps the object, and so the result handlers below, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    //--------------------

    //判断[游戏服务器]是否存在当前设备实名认证数据，有时返回有数据 但依然要弹出认证界面
    public static bool IsAuthentication()
    {
        return PlayerPrefs.GetInt(IsAuthenticationName, 0) == 1;
    }

    //打开一次认证，游戏启动流程
    public static bool IsOpenAuthenticationUiStartApp()
    {
        //已经实名成功一次了
        if (IsAuthentication()) { return false; }
        // Reached only when the local flag is not 1; the native answer then decides.
        return IsOpenAuthentication();
    }
    //判断是否需要实名认证，注意，游戏服务器一定要先判断，没数据才跳转认证，SDK自动认证会将当前是否认证成功一次缓存在本地
    //但有时会错，实际无数据要求认证时 又返回有数据 导致没有跳转认证界面
    public static bool IsOpenAuthentication()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.torvilor.modu.ModuHelper");
        return jc.CallStatic<bool>("isAllowIdAuth");
    }
    //跳转实名认证 会自动判断SDK本地是否认证成功过一次，如果认证过 会显示已认证
    public static void OpenAuthentication()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.torvilor.modu.ModuHelper");
        jc.CallStatic("medDoIdAuth");
    }

    //判断是否是未成年需求实名认证，SDK如果本地已实名认证过一次，那么已经是成年的话，不会弹出认证弹窗
    public static bool IsOpenWriteOff()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.torvilor.modu.ModuHelper");
        return jc.CallStatic<bool>("isAllowWriteOff");
    }

    public static void DoAuthentication(string name, string idnum, System.Action success = null, System.Action failed = null)
    {
        // An empty name or number fails at once, without calling native code or changing the
        // stored callbacks.
        if (name == "" || idnum == "")
        {
            if (failed != null) { failed(); }
            return;
        }
        //{"name":"xxx","idNum":"xxxx"}
        string str = "{";
        str += "\"name\":\"" + name + "\",";
        str += "\"idNum\":\"" + idnum + "\"";
        str += "}";

        DoAuthentication_Success = success;
        DoAuthentication_Failed = failed;

        AndroidJavaClass jc = new AndroidJavaClass("com.torvilor.modu.ModuHelper");
        jc.CallStatic("doIdAuth", str);
    }

    //清空当前设备实名认证数据
    public static void ClearData()
    {
        PlayerPrefs.SetInt(IsAuthenticationName, 0);
        PlayerPrefs.Save();
        AndroidJavaClass jc = new AndroidJavaClass("com.torvilor.modu.ModuHelper");
        jc.CallStatic("clearData");
    }

    void ClearDataFinish()
    {
        // Wipes every PlayerPrefs key, including all SaveData values, not only the verification
        // flag, and then quits.
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }

    //实名记录监听
    public void IdAuthSuccess()
    {
        PlayerPrefs.SetInt(IsAuthenticationName, 1);
        PlayerPrefs.Save();

        // Only the success callback is cleared here; the failed one stays set until IdAuthFailed
        // runs or DoAuthentication replaces it.
        if(DoAuthentication_Success != null)
        {
            DoAuthentication_Success();
            DoAuthentication_Success = null;
        }
        
    }
    //实名记录监听
    public void IdAuthFailed()
    {
        if (DoAuthentication_Failed != null)
        {
            DoAuthentication_Failed();
            DoAuthentication_Failed = null;
        }
    }

    public void PlayRestricted()
    {
        StartCoroutine(OpenCertification(UICertification.CertificationType.Timeout));
    }

    IEnumerator OpenCertification(UICertification.CertificationType openType)
    {
        // WaitForSeconds counts scaled game time, so with Time.timeScale at 0 this never resumes;
        // if UIManager is gone by then, nothing is shown.
        yield return new WaitForSeconds(3.1f);

        if (UIManager.GetInstance() != null)
        {
            UIManager.GetInstance().OpenWindow<UICertification>(UiWindowId.Certification, (ui) =>
            {
                ui.ShowCertificationType(openType);
            });
        }
    }

    public void JuvenilesAntiAddictNotify()
    {
        StartCoroutine(OpenTips("您是未成年人，已纳入防沉迷系统，每日时长不超过1.5小时"));
    }

    IEnumerator OpenTips(string txt)
    {
        yield return new WaitForSeconds(3.1f);

        if (UIManager.GetInstance() != null)
        {
            UIManager.GetInstance().ShowFloatingTips(txt);
        }
    }
}
