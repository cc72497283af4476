/*
 * Asset holding one award: its type, a Weight kept to 0–20 in the Inspector, value, icon and skin.
 */
using UnityEngine;

	[CreateAssetMenu (menuName = "Game Config/Award Config")]
	public class AwardConfig : ScriptableObject 
	{
		public RewardType AwardType;
		[Range(0,20)]
		public int Weight;
		public int Value;
		public Sprite Icon;
		public SkinConfig Skin;
	}
