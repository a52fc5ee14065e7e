/*
 * Plain holder pairing a WST value with an integer inner type.
 */
using InsectsWarGame.ResEntity;

namespace InsectsWarGame.ObjectScript
{
	public class PropData
	{
		public PropData ()
		{
		}
		public WST WarInsectSkillType { get; set; } 
		
		public int PropInnerType { get; set; } 
	}
}
