using System;
using UnityEngine;

/// <summary>
/// ABTest 测试，随机一定类型用户
/// </summary>
public class AbTestManager
{
    /// <summary>
    /// When false, assigning and marking do nothing, and crash reports send the version digits
    /// instead of GroupIndex.
    /// </summary>
    public static bool IsTestEnabled = false;                         //是否开启

    //参数值
    private static float[] groupRatios = new float[] { 1f };                                  //随机参数
    private static string groupLetter = "";
    public static string GroupIndex = "";

    //内部参数
    private static int keyVersion = 0;                                      //key值（结合ds数据变化的key，改request key）
    private const string TestPrefsKey = "A_BTEST1.0.0";                //随机有效范围<=1 不再准备再开启，>1 之前参数无效，当前开启

    private static int maxLetterCode = 122;                                    // z  122
    private static int minLetterCode = 97;                                     // a  97


    /// <summary>
    /// 开启后设置获取过参数
    /// </summary>
    public static void MarkTestAssigned()
    {
        if ( !IsTestEnabled )
        {
            return;
        }
        PlayerPrefs.SetInt( TestPrefsKey, 1 );
    }


    /// <summary>
    /// 判断用户是否参与abtest
    /// </summary>
    /// <returns></returns>
    public static bool IsEligibleForTest()
    {
        if ( EventTracker.IsOldUser() )
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 在用户注册的时候执行一次随机
    /// </summary>
    public static void AssignTestGroup()
    {
        if ( !IsTestEnabled )
        {
            return;
        }
        
        //记录参数，用户只随机一次
        if ( groupLetter != "" )
        {
            return;
        }

        // Until MarkTestAssigned stores 1 under TestPrefsKey, the group comes from the ratio table
        // alone. After that it is derived from the string FileUtils.GetUserId() returns.
        if ( PlayerPrefs.GetInt( TestPrefsKey, 0 ) == 0 )
        {
            if ( !IsEligibleForTest() )       //老用户
            {
                groupLetter = "a";
                GroupIndex = "0";
                return;
            }

            // A single ratio of 1 or more is treated as a group count. Before marking, {1f} gives
            // "b" and index "1", and {3f} gives "d" and "3".
            if ( groupRatios.Length == 1 && groupRatios[0] >= 1f )     //概率为1的情况
            {
                groupLetter = GroupLetter( minLetterCode + (int)groupRatios[0] );
                GroupIndex = ( (int)groupRatios[0] ).ToString();
                return;
            }
            //概率随机种子
            groupLetter = GroupLetter( minLetterCode + groupRatios.Length );

            // With more than one ratio, every user before marking gets the index one past the last
            // bucket. Two ratios give "c" above and "2" here.
            GroupIndex = groupRatios.Length.ToString();
        }
        else
        {
            if ( !IsEligibleForTest() )       //老用户
            {
                groupLetter = "a";
                GroupIndex = "0";
                return;
            }

            string uid = FileUtils.GetUserId();

            // The string needs at least six trailing hex characters. The parsed value is at most
            // 0xFFFFFF, so it fits an int.
            int uidNumber = Convert.ToInt32( uid.Substring( uid.Length - 6, 6 ), 16 );
            if ( groupRatios.Length == 1 && groupRatios[0] >= 1f )     //概率为1的情况
            {
                // With {3f}, uidNumber % 3 spreads users over "a".."c".
                uidNumber %= (int)groupRatios[0];
                groupLetter = GroupLetter( minLetterCode + uidNumber );

                GroupIndex = uidNumber.ToString();
                return;
            }
            // With {0.5f, 0.5f}, uidNumber 37 gives 0.37 <= 0.5, which is "a"/"0". 73 passes the
            // first bucket and lands in "b"/"1". If the ratios sum below the drawn value, no group
            // is set.
            uidNumber %= 100;

            float roll = uidNumber * 0.01f;
            float cumulativeRatio = 0;
            int sequence = 0;
            foreach ( float ratio in groupRatios )
            {
                cumulativeRatio += ratio;
                if ( roll <= cumulativeRatio )   //小于等于这个配置
                {
                    groupLetter = GroupLetter( minLetterCode + sequence );

                    GroupIndex = sequence.ToString();
                    return;
                }
                ++sequence;
            }
        }
    }


    /// <summary>
    /// 转ascii码
    /// </summary>
    /// <param name="code">数字</param>
    public static string GroupLetter(int code)
    {
        // Codes 97..122 give "a".."z". Any code outside that range, such as a 27th group, falls
        // back to "a".
        if ( code >= minLetterCode && code <= maxLetterCode )
        {
            var asciiEncoding = new System.Text.ASCIIEncoding();
            byte[] bytDest = { (byte)code };
            return asciiEncoding.GetString( bytDest );
        }

        return "a";
    }


}
