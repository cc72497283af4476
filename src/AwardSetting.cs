/*
 * Holds the award tables as arrays of AwardConfig assets, grouped under Inspector headers for
 * turntable, login, key, bonus gacha, bonus buy and shop. One shared instance is loaded lazily
 * from Resources under the name "Award Setting" and cached in a static field, so every caller of
 * GetAwardInstance reads the same asset. Its private skin lookup matches turntable skin awards by
 * the skin's Key.
 */
using UnityEngine;

	[CreateAssetMenu (menuName = "Game Config/Award Setting")]
	public class AwardSetting : ScriptableObject 
	{
		/// <summary>
		/// Cache for GetAwardInstance; Resources.Load returns null when no asset of that name is
		/// found, so the cache stays null and the next call tries the load again.
		/// </summary>
		private static AwardSetting instance;

		[Header("Turntable")]
		public AwardConfig[] Turntable_Coin;
		public AwardConfig[] Turntable_Skin;

		[Header("Login")]
		public AwardConfig[] LoginAward;
		public AwardConfig LoginSkinReplace;

		[Header("Key")]
		public AwardConfig[] Key_Coin;
		public AwardConfig[] Key_Diamond;
		public AwardConfig[] Key_Equip;

		[Header("Bonus Gacha")]
		public AwardConfig[] BonusGacha_Coin;
		public AwardConfig[] BonusGacha_Diamond;
		public AwardConfig[] BonusGacha_Equip;
		public AwardConfig BonusGacha_First;

		[Header("Bonus Buy")]
		public AwardConfig[] BonusBuy_Buy;
		public AwardConfig[] BonusBuy_Video;

		[Header("Bonus Buy")]
		public AwardConfig[] Shop_GachaFree;
		public AwardConfig[] Shop_GachaDiamond;

        public static AwardSetting GetAwardInstance()
        {
            if (instance == null)
            {
                instance = Resources.Load<AwardSetting>("Award Setting");
            }
            return instance;
        }

		/// <summary>
		/// Linear scan of Turntable_Skin in array order that returns the first entry whose Skin.Key
		/// equals key, or null when none matches.
		/// </summary>
		private AwardConfig GetSkinAward(string key)
		{
            foreach (var config in Turntable_Skin)
            {
                if(config.Skin.Key == key)
                {
                    return config;
                }
            }
            return null;
		}
	}
