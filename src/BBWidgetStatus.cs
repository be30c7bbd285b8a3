/*
 * Writes the character's life and talent onto this object's TextMesh whenever an updateMe message
 * arrives, and skips the update while there is no game controller, character or life item.
 */
using UnityEngine;

public class BBWidgetStatus : MonoBehaviour {

	TextMesh theMesh;
	string lifeLabel;
	string talentLabel;
	
	void updateMe(){
		
		
		
		if( BBGameController.instance == null ){
			return;
		}
		
		if( BBGameController.instance.character == null ){
			return;
		}
		
		BBInventoryItem lifeItem = BBGameController.instance.character.firstItemOfType("lifeStat");
		
		if( lifeItem == null ){
			return;
		}
		
		int life = lifeItem.quantity;
		// A character without talentStat shows a talent of 0.
		BBInventoryItem talentItem = BBGameController.instance.character.firstItemOfType("talentStat");
		int talent = talentItem == null ? 0 : talentItem.quantity;
		
		// The mesh and labels are fetched only on the first full update, so later changes to the
		// config labels are not picked up.
		if( theMesh == null ){
			theMesh = (TextMesh)GetComponent( typeof(TextMesh) );
			lifeLabel = BBConfigManager.instance.stringForKey( "default life" ) + ": ";
			talentLabel = BBConfigManager.instance.stringForKey( "default talent" ) + ": ";
		}
		
		theMesh.text = lifeLabel + life + "\n" + talentLabel + talent;
		
	}
	
}
