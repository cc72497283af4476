/*
 * Static helpers shared across the game. They turn second counts into zero-padded clock strings,
 * make weighted random choices over AwardConfig arrays, and wrap device, particle, vibration and
 * pointer checks. PickWeightedIndex, PickWeightedAward and ShuffleWeightedAwards all rank through
 * RankAwardsByWeight, which rolls fresh scores on every call. PickWeightedAwards repeats that
 * scoring inline, while PickRandomAward draws from an expanded index list instead. The only stored
 * state is the two readonly WaitForSeconds instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class Haptics
{
    /// <summary>
    /// Passes local DateTime.Now to RenveVanHelper.GetUTCTimestamp on every read, so each access
    /// computes a new value.
    /// </summary>
    public static long CurrentTimestamp { get { return RenveVanHelper.GetUTCTimestamp(DateTime.Now); } }
    /// <summary>
    /// (m:s)
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string FormatMinutesSeconds(int second)
    {
        // Minutes are not capped at 60, so 3725 seconds gives 62 and 5 and prints "62:05"; each
        // part is padded to at least two digits.
        int secs = second % 60;
        int mins = second / 60;
        return string.Format("{0}:{1}", mins.ToString().PadLeft(2, '0'), secs.ToString().PadLeft(2, '0'));
    }
    /// <summary>
    /// 倒计时、视频，h:m:s
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string FormatHoursMinutesSeconds(int second)
    {
        // Hours are uncapped: 3725 gives 1 hour, and the remaining 125 gives 2 minutes and 5
        // seconds, so "01:02:05".
        int hour = second / 3600;
        second = second % 3600;
        int min = second / 60;
        int s = second % 60;
        return string.Format("{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
    }
    /// <summary>
    /// 宝典、时间详情
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string FormatDurationWithDays(int second)
    {
        // Negative input is clamped to zero so every part prints as zero.
        if (second < 0)
        {
            second = 0;
        }
        int day = second / 86400;
        second %= 86400;
        int hour = second / 3600;
        second %= 3600;
        int min = second / 60;
        int s = second % 60;
        // The unpadded day count is followed by localized text 2087; for example, 90061 seconds
        // gives 1 day, then "01:01:01" after the space.
        return string.Format("{0}{1} {2}:{3}:{4}", day,LocalizationSetting.GetInstance().GetText("2087"), hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
    }
    /// <summary>
    /// 订单显示
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string FormatShortDuration(int second)
    {
        if (second < 0)
        {
            second = 0;
        }
        int day = second / 86400;
        // From one full day on, only the day count and its text are shown, so 86400 and 172799
        // both print 1 day.
        if (day > 0)
        {
            return string.Format("{0}{1}", day, LocalizationSetting.GetInstance().GetText("2087"));
        }
        second %= 86400;
        int hour = second / 3600;
        second %= 3600;
        int min = second / 60;
        int s = second % 60;
        return string.Format("{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
    }
    /// <summary>
    /// 根据权重计算单个奖励
    /// </summary>
    /// <param name="awardConfig"></param>
    /// <returns></returns>
    static List<KeyValuePair<int, int>> RankAwardsByWeight(AwardConfig[] awardConfig)
    {
        int totalWeight = 1;//第0个
        foreach (var item in awardConfig)
        {
            totalWeight += item.Weight;
        }
        List<KeyValuePair<int, int>> scores = new List<KeyValuePair<int, int>>();

        for (int i = 0; i < awardConfig.Length; i++)
        {
            // Unity's int Range excludes its upper bound, so the roll lies in 0 to totalWeight -
            // 1. With weights 3 and 1, totalWeight is 5, so entry 0 scores up to 16 and entry 1 up
            // to 8. The plus one gives a zero-weight entry a nonzero multiplier.
            int value = (awardConfig[i].Weight + 1) * UnityEngine.Random.Range(0, totalWeight);
            scores.Add(new KeyValuePair<int, int>(i, value));
        }
        // Sorts descending so index 0 holds the winner; List.Sort is unstable, so tied scores come
        // out in no fixed order.
        scores.Sort((a, b) => { return b.Value - a.Value; });
        return scores;
    }
    /// <summary>
    /// 根据权重计算多个奖励
    /// </summary>
    /// <param name="awardConfig"></param>
    /// <returns></returns>
    public static List<AwardConfig> PickWeightedAwards(AwardConfig[] awardConfig, int count)
    {
        int totalWeight = 1;//第0个
        foreach (var item in awardConfig)
        {
            totalWeight += item.Weight;
        }
        // Each index appears once in scores, so the top count picks are distinct entries.
        List<KeyValuePair<int, int>> scores = new List<KeyValuePair<int, int>>();

        for (int i = 0; i < awardConfig.Length; i++)
        {
            int value = (awardConfig[i].Weight + 1) * UnityEngine.Random.Range(0, totalWeight);
            scores.Add(new KeyValuePair<int, int>(i, value));
        }
        scores.Sort((a, b) => { return b.Value - a.Value; });
        List<AwardConfig> picked = new List<AwardConfig>();
        // count must not exceed awardConfig.Length, or the indexing throws.
        for (int i = 0; i < count; i++)
        {
            picked.Add(awardConfig[scores[i].Key]);
        }
        return picked;
    }
    /// <summary>
    /// 根据权重计算单个奖励
    /// </summary>
    /// <param name="awardConfig"></param>
    /// <returns></returns>
    public static AwardConfig PickRandomAward(AwardConfig[] awardConfig, List<AwardConfig> exceptAward = null)
    {
        // Lists each index Weight times, so weights 2 and 1 give [0, 0, 1] and index 0 is drawn
        // two times in three. Entries with weight zero or less never appear; if all do, the list
        // is empty and the indexing below throws.
        List<int> weight = new List<int>();
        for (int i = 0; i < awardConfig.Length; i++)
        {
            for (int j = 0; j < awardConfig[i].Weight; j++)
            {
                weight.Add(i);
            }
        }
        int index = weight[UnityEngine.Random.Range(0, weight.Count)];
        if (exceptAward != null)
        {
            // Redraws until the drawn entry is not contained in exceptAward, so the loop ends only
            // once it hits a positive-weight entry outside that list.
            while (exceptAward.Contains(awardConfig[index]))
            {
                index = weight[UnityEngine.Random.Range(0, weight.Count)];
            }
        }
        return awardConfig[index];
    }
    /// <summary>
    /// 根据权重计算单个奖励
    /// </summary>
    /// <param name="awardConfig"></param>
    /// <returns></returns>
    public static int PickWeightedIndex(AwardConfig[] awardConfig)
    {
        return RankAwardsByWeight(awardConfig)[0].Key;
    }
    /// <summary>
    /// 根据权重计算单个奖励
    /// </summary>
    /// <param name="awardConfig"></param>
    /// <returns></returns>
    public static AwardConfig PickWeightedAward(AwardConfig[] awardConfig)
    {
        return awardConfig[RankAwardsByWeight(awardConfig)[0].Key];
    }
    /// <summary>
    /// 根据权重随机排序
    /// </summary>
    /// <param name="awardConfig"></param>
    /// <returns></returns>
    public static AwardConfig[] ShuffleWeightedAwards(AwardConfig[] awardConfig)
    {
        // Every entry appears once, ordered by its rolled score, so heavier weights tend toward
        // the front.
        var ranked = RankAwardsByWeight(awardConfig);
        var newAwardArr = new List<AwardConfig>();
        ranked.ForEach(a =>
        {
            newAwardArr.Add(awardConfig[a.Key]);
        });
        return newAwardArr.ToArray();
    }

    public static bool IsNotchedIPhone()
    {
        var model = FileUtils.GetDeviceModel();
        // Compares the model string against a fixed set of exact names; any other string returns
        // false.
        return model == "iPhoneX" || model == "iPhoneXS" || model == "iPhoneXSMax" || model == "iPhoneXR" || model == "iPhone11" || model == "iPhone11Pro" || model == "iPhone11ProMax"||model=="iPhone12"||model=="iPhone12ProMax";
    }
    public static ParticleSystem SpawnParticleEffect(string particleName, Transform root)
    {
        var prefab = Resources.Load<ParticleSystem>("Particles/" + particleName);
        var particle = GameObject.Instantiate(prefab, root);
        // Destruction is scheduled after the main module's duration, so the returned reference
        // goes stale after that time.
        GameObject.Destroy(particle.gameObject, particle.main.duration);
        return particle;
    }
    /// <summary>
    /// 手机震动
    /// </summary>
    /// <param name="type"></param>
    public static void Vibrate(int type = VibrateLevel.one)
    {
        if (SaveData.IsVibrateOn())
        {
            FileUtils.Vibrate(type);
        }
    }
    /// <summary>
    /// Shared so coroutines can yield these instances repeatedly without allocating a new wait each
    /// time.
    /// </summary>
    public static readonly WaitForSeconds HalfSecondWait=new WaitForSeconds(0.5f);
    public static readonly WaitForSeconds OneSecondWait = new WaitForSeconds(1); 
    public static bool IsPointerOverUi(int id = 0)
    {
        // Only while button id is held, casts a 3D physics ray from Camera.main through the
        // pointer. It returns true only when the hit collider is on the layer named UI.
        if (Input.GetMouseButton(id))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("UI"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool IsSwipeGestureValid(Vector2 resVector, Vector2 startPoint, Vector2 endPoint)
    {
        // A negative dot means startPoint points against resVector; then both points need only
        // exceed the speed threshold, otherwise startPoint must also outlength resVector.
        if (Vector2.Dot(resVector, startPoint) < 0f)
        {
            if (startPoint.magnitude > GameSetting.RelativeSpeedThreshold() &&
                endPoint.magnitude > GameSetting.RelativeSpeedThreshold())
                return true;
        }
        else
        {
            if (startPoint.magnitude > GameSetting.RelativeSpeedThreshold() &&
                endPoint.magnitude > GameSetting.RelativeSpeedThreshold() &&
                startPoint.magnitude > resVector.magnitude)
                return true;
        }
        return false;
    }
}
