/*
 * Owns one persistent promotion view and forwards show and hide requests to an implementation
 * created in Start. Feed-list calls become a comma-separated pixel rectangle sent to native code
 * through FileUtils.CallNativeAction. The other view kind has no effect in this implementation.
 */
using System;
using UnityEngine;

public class CrossPromoView : MonoBehaviour
{
	public static CrossPromoView _instance = null;

	private static readonly int feedListShowAction = 7000;
	private static readonly int feedListHideAction = 7001;
	/// <summary>
	/// Null until Start runs. In the frame where EnsureInstance creates the object, IsPromoReady
	/// returns false and show or hide requests are ignored.
	/// </summary>
	private CrossPromoView.CrossPromoInterface promoImpl;

	private abstract class CrossPromoInterface
	{
		public abstract bool IsReady();
        public abstract void Show(float x, float y, float width, float height, float rotation);
		public abstract void Hide();
        public abstract void ShowFeedList(float x, float y, float width, float height, string color);
		public abstract void HideFeedList();
	}

	private class ToutiaoFeedPromo : CrossPromoView.CrossPromoInterface
	{
        public ToutiaoFeedPromo()
        {
            Debug.Log("Toutiao FeedList View Start.");
        }

        public override bool IsReady()
        {
            return true;
        }

        public override void Hide()
        {
        }

        public override void Show(float x, float y, float width, float height, float rotation)
        {
        }

        /// <summary>
        /// x is a horizontal centre fraction and y a fraction from the bottom; the result is the
        /// top-left corner in pixels, measured from the screen's top-left. Example: on a 1080 by
        /// 1920 screen with x 0.5, y 0.25 and a size of 600 by 400, the corner is 240 and 1440 -
        /// 200 = 1240.
        /// </summary>
        public override void ShowFeedList(float x, float y, float width, float height, string color)
        {
            float originalx = Screen.width * x - width / 2;
            float originaly = Screen.height * (1 - y) - height / 2;

            // Values are rounded to whole numbers. The colour is appended only when non-empty,
            // giving x,y,w,h or x,y,w,h,colour.
            string msg = Convert.ToInt32(originalx).ToString() + "," + Convert.ToInt32(originaly).ToString() + "," + Convert.ToInt32(width).ToString() + "," + Convert.ToInt32(height).ToString();

            if (color.Length > 0)
                msg += ("," + color);

            FileUtils.CallNativeAction(CrossPromoView.feedListShowAction, msg);
        }

        public override void HideFeedList()
        {
            FileUtils.CallNativeAction(CrossPromoView.feedListHideAction, "");
        }
	}

	public static void EnsureInstance()
	{
		if ( !_instance )
		{
			_instance = new GameObject( "CrossPromoObj" ).AddComponent<CrossPromoView>();
			DontDestroyOnLoad( _instance.gameObject );
		}
	}

	private void Start()
	{
		promoImpl = new CrossPromoView.ToutiaoFeedPromo();
	}

	private void Update()
	{
	}

	public bool IsPromoReady()
	{
		if ( promoImpl == null )
		{
			return false;
		}

		return promoImpl.IsReady();
	}

    public void ShowPromoView( float x, float y, float width, float height, float rotation, bool isFeedsList = false, string color = "" )
	{
		if ( promoImpl == null )
		{
			return;
		}

		if ( isFeedsList )
		{
			promoImpl.ShowFeedList( x, y, width, height, color );
		}
		else
		{
			promoImpl.Show( x, y, width, height, rotation );
		}
	}

	public void HidePromoView( bool isFeedsList = false )
	{
		if ( promoImpl == null )
		{
			return;
		}

		if ( isFeedsList )
		{
			promoImpl.HideFeedList();
		}
		else
		{
			promoImpl.Hide();
		}
	}
}
