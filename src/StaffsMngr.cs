/*
 * Reads the hero's saved current-staff value and shows the matching staff part, or hides the part
 * when no staff value matches.
 */
using UnityEngine;

public class StaffsMngr : MonoBehaviour
{
	public static StaffsMngr Ins;

	public string cChar_LuckStaff;
	public string cChar_ssStaff;
	public string cChar_powerStaff;

	public SetPart staffPart;

	public void checkStaff()
	{
		// The key joins the hero id with KEY_CURRENT_STAFF, so each hero keeps its own staff.
		string vStaff = DataManager.Ins.getString( Game.getHeroId() + Game.KEY_CURRENT_STAFF ); // P1Current Staff|P2Current Staff

		if ( vStaff == Game.STAFF_LUCK_VAL ) {
			staffPart.setPartName( cChar_LuckStaff );
		} else if ( vStaff == Game.STAFF_SS_VAL ) {
			staffPart.setPartName( cChar_ssStaff );
		} else if ( vStaff == Game.STAFF_POWER_VAL ) {
			staffPart.setPartName( cChar_powerStaff );
		} else {
			staffPart.deactivatePart();
		}
	}
	
	/// <summary>
	/// Reads the same per-hero key as checkStaff and returns true only on an exact string match.
	/// </summary>
	public bool haveStaff( string _val )
	{
		string vStaff = DataManager.Ins.getString( Game.getHeroId() + Game.KEY_CURRENT_STAFF ); // P1Current Staff|P2Current Staff
		
		if ( vStaff == _val ) {
			
			return true;
		}
		
		return false; 
	}
}
