/*
 * Fills the detail label and picture when the BBShowPerpDetail notification arrives. It uses the
 * perpList config entry whose gameID equals perpID, which BBPerpButton sets before posting.
 */
using System.Collections;
using UnityEngine;

public class BBPerpDetail : MonoBehaviour {
	
	public UILabel descriptionLabel;
	
	public UITexture pictureTexture;
	
	public string perpID = "Jdp2Barman";
	
	public void Start() {
		BBNotificationServer.instance.addObserver( gameObject , "BBShowPerpDetail" );
		
	}


	void BBShowPerpDetail() {
		
		ArrayList perps = BBConfigManager.instance.arrayListForKey( "perpList" );
		
		foreach( string eachPerpKey in perps ) {
			Hashtable eachPerp = BBConfigManager.instance.hashtableForKey( eachPerpKey );
			
			string gameID = eachPerp[ "gameID" ] as string;
			
			// Every matching entry is applied in turn, so the last one wins. With no match the
			// previous text and picture stay.
			if( gameID == perpID )
			{
				print("show detail: " + perpID);
				BBSystemHelper.debugHashtable( eachPerp );

				// Short and long detail are joined with blank lines, and trailing newlines are
				// added after them.
				descriptionLabel.text = string.Empty + eachPerp[ "detail" ] + "\n\n" + eachPerp[ "longDetail" ] + "\n\n\n";
				
				pictureTexture.mainTexture = BBResourceLoader.imageWithName( eachPerp[ "fullArt" ] as string );

			}
		}
	}
}
