/// <summary>
/// 游戏时间计算相关
/// </summary>
public class PlaySessionTimer {
    /// <summary>
    /// Start of the current interval. Before the first Start it holds DateTime's default value.
    /// </summary>
    private System.DateTime time;
    /// <summary>
    /// Sum of all intervals closed by AccumulateAndRestart, in seconds.
    /// </summary>
    private double totalTimeS = 0.0f;

    // 开始计时
    public void Start()
    {
        time = System.DateTime.Now;
    }

    // 获取上个计时点到现在的时长
    public double GetElapsedSeconds()
    {
        return (System.DateTime.Now - time).TotalSeconds;
    }

    // 计算总时长 上个计时点到现在的时长
    public void AccumulateAndRestart()
    {
        // Restarting right after adding means no time is counted twice.
        totalTimeS += (System.DateTime.Now - time).TotalSeconds;
        //重新计时
        Start();
    }

    // 重置总时长
    public void ResetTotal()
    {
        totalTimeS = 0.0f;
    }

    // 获取之前记录的总时长
    public double GetTotalSeconds()
    {
        return totalTimeS;
    }

}
