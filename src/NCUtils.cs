using UnityEngine;

public class NCUtils : MonoBehaviour
{
    public static void ShareAppLink(string str = null, string strId = null, string title = null)
    {
		FileUtils.copyToClipBoard ( title, str + "\nmarket://details?id=com.eldara.girlgenius2.int" , "");
    }
}
