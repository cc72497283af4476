/*
 * Copies the message, followed by a newline and a fixed store link, to the clipboard through
 * FileUtils.
 */
using UnityEngine;

public class NCUtils : MonoBehaviour
{
    public static void ShareAppLink(string message = null, string link = null, string title = null)
    {
		FileUtils.copyToClipBoard ( title, message + "\nmarket://details?id=com.eldara.girlgenius2.int" , "");
    }
}
