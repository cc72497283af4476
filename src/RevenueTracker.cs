/*
 * Starts the Adjust SDK and its purchase module, and sends purchase revenue to Adjust. InitAdjust
 * creates the Adjust and AdjustPurchase GameObjects and starts both from one app token.
 * TrackPurchase then reports each purchase as an event with revenue, currency and an optional
 * transaction id.
 */
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;
using com.adjust.sdk.purchase;

/// <summary>
/// Adjust 埋点
/// </summary>
class RevenueTracker
{
    /// <summary>
    /// 记录Adjust初始化并验证
    /// </summary>
    /// <param name="appToken">应用 token</param>
    /// <param name="parameters">参数</param>
    public static void InitAdjust( string appToken, string parameters )
    {
        //增加uid
        Adjust.addSessionCallbackParameter( "oasis_uid", FileUtils.GetUserId() );

        // The production environment and suppressed logging are fixed here; nothing in the method
        // changes them.
        ServerEnvironment environment = ServerEnvironment.Production;
        AdjustLogLevel logLevel = AdjustLogLevel.Suppress;

        ApiEnvironment purchaseEnvironment = ApiEnvironment.Production;


        LogLevel adjustPurchaseLogLevel = LogLevel.Error;

        // An empty token skips both SDK starts, but the uid session parameter above has already
        // been added.
        if ( appToken.Length > 0 )
        {
            AdjustConfig config = new AdjustConfig( appToken, environment, true );
            config.setLogLevel( logLevel );      //设置日志类型
            config.setSendInBackground( true );  //后台发送


            //初始化adjust配置
            new GameObject( "Adjust" ).AddComponent<Adjust>();     //初始化
            Adjust.start( config );

            fk purchaseConfig = new fk( appToken, purchaseEnvironment );
            purchaseConfig.dhn( adjustPurchaseLogLevel );

            new GameObject( "AdjustPurchase" ).AddComponent<AdjustPurchase>();

            //初始化净收入配置
            AdjustPurchase.dhf( purchaseConfig );
        }
    }



    /// <summary>
    /// 记录购买事件
    /// </summary>
    /// <param name="revenue">值</param>
    /// <param name="currency">货币</param>
    /// <param name="transactionId">交易编号</param>
    public static void TrackPurchase( double revenue, string currency, string transactionId = "" )
    {
        Debug.Log( "Adjust Track Purchase Event. Revenue : " + revenue + ", Currency : " + currency + ", Transaction ID : " + transactionId );

        AdjustEvent adjustEvent = new AdjustEvent( adjustBuyToken );

        adjustEvent.setRevenue( revenue, currency );//设置值和类型
        // A null or empty transaction id leaves the event without one.
        if ( transactionId != null && transactionId.Length > 0 )
        {
            adjustEvent.setTransactionId( transactionId );  //设置交易ID
        }
        Adjust.trackEvent( adjustEvent );          //记录事件
    }

    //buy 事件ID
    static string adjustBuyToken = "YOUR_ADJUST_EVENT_TOKEN";


    public static void TrackSimpleEvent( string adData )
    {
    }

    public static void TrackParamEvent( string eventName, Dictionary<string, string> parameters )
    {
    }
}
