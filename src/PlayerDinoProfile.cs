/*
 * Holds a player's dino as a copy built from a DinoInfo, keeping that DinoInfo in baseDinoInfo.
 * Ability and accessory values change the star ratings on baseDinoInfo, while profile reading and
 * writing goes to DinoInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;


[System.Serializable]
public class PlayerDinoProfile: DinoInfo
{
	public DinoInfo baseDinoInfo;
	public int AccesoryID;

	private static Dictionary<string, int> abilityTable;
	private static Dictionary<string, int> callTable;
	
	public PlayerDinoProfile()
	{
	}
	
	public PlayerDinoProfile( DinoInfo dInfo ) : base( dInfo )
	{
		baseDinoInfo = dInfo;
	}
	
	/// <summary>
	/// Overwrites the matching star rating with each entry's value; types other than the three
	/// strings are ignored, and a later entry of the same type wins.
	/// </summary>
	public void setAbility(DinoAbility[] ability){
		for(int i=0; i< ability.Length; i++){
			switch(ability[i].type){
				case "1-Speed": baseDinoInfo.SpeedStars = ability[i].value; break;
				case "3-Agility": baseDinoInfo.agilityStars = ability[i].value; break;
				case "5-Acceleration": baseDinoInfo.AccelerationStars = ability[i].value; break;
				default: break;
			}
		}
	}
	/// <summary>
	/// Adds to the star rating instead of replacing it, so applying an accessory twice counts it
	/// twice.
	/// </summary>
	public void setAccesory(DinoAbility ability){
		switch(ability.type){
				case "1-Speed": baseDinoInfo.SpeedStars += ability.value; break;
				case "3-Agility": baseDinoInfo.agilityStars += ability.value; break;
				case "5-Acceleration": baseDinoInfo.AccelerationStars += ability.value; break;
				default: break;
			}
	}
	
	#region Handle In/Out
	public override bool WriteToProfile( ref StringBuilder sb )
	{
		base.WriteToProfile( ref sb );
		return true;
	}
	
	public override bool ReadFromProfile( ref string st )
	{
		base.ReadFromProfile( ref st );
		
		string[] stPlyDinoProfile = st.Split( '#' );

		return true;
	}
	#endregion
}
