/*
 * Draws a number as tally marks, using the child objects as a fixed pool. Start hides every child
 * and lays out the body count from the achievement controller. setMarkValue breaks the count into
 * marks worth 500, 50 and 5, plus a final remainder, and each mark takes the next hidden child.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBTallyMarkController : MonoBehaviour {

	public float maxWidth = 100;
	public float verticalSpacing = 30;
	public float horizontalSpacing = 50;
	
	private int markIndex;
	
	private List<GameObject> tallyMarks = new List<GameObject>();

	// Use this for initialization
	void Start () {
		
		foreach( Transform tallyMark in transform ){
			tallyMarks.Add( tallyMark.gameObject );
			tallyMark.gameObject.SetActive( false );
		}
		
		int bodyCount = BBAchievementController.instance.itemCount( BBConfigManager.instance.stringForKey("BBBotzBodyCountGameID") );
		
		setMarkValue( bodyCount );
		
	}
	
	public void placeNextMarkAtPosition(int markValue, int x, int y){
		
		// Once every child has been used, further marks are silently dropped.
		if( markIndex >= tallyMarks.Count ){
			return;
		}
		
		GameObject tallyMark = tallyMarks[ markIndex ];
		markIndex ++;
		
		Vector3 thepos = Vector3.zero;
		
		thepos.x = x * horizontalSpacing;
		thepos.y = y * - verticalSpacing;
		
		tallyMark.transform.localPosition = thepos;
		
		tallyMark.SetActive( true );
		tallyMark.SendMessage( "setMarkValue", markValue, SendMessageOptions.DontRequireReceiver );
	}
	
	public void setMarkValue(int count){
		
		int xx = 0;
		int yy = 0;
		int overFlow = 0;
		
		// Example: 1234 places two 500s and stops at 234, then two 50s leaving 134, then 26 fives
		// and a final mark of 4.
		if( count >= 1000 ){
			while( count > 500 ){
				
				placeNextMarkAtPosition(500,xx,yy);
			
				count -= 500;
			
				// Positions fill diagonals: with the default spacing they go (0,0), (0,1), (1,0),
				// (0,2), (1,1), (2,0), and each new diagonal starts at column 0 in row overFlow.
				xx ++; //move to next position
				yy --;
			
				if( yy < 0 ){ //if y overflows, go to next column and start over
					overFlow ++;
					yy = overFlow;
					xx = 0;
				}
			
				// Also starts a new diagonal when the next column would pass maxWidth, so with the
				// defaults x never goes above 2.
				if( xx * horizontalSpacing > maxWidth ){
					overFlow ++;
					yy = overFlow;
					xx = 0;
				}
			}
		}
		
		if( count >= 200 ){
			while( count > 150 ){
				placeNextMarkAtPosition(50,xx,yy);
			
				count -= 50;
			
				xx ++; //move to next position
				yy --;
			
				if( yy < 0 ){ //if y overflows, go to next column and start over
					overFlow ++;
					yy = overFlow;
					xx = 0;
				}
			
				if( xx * horizontalSpacing > maxWidth ){
					overFlow ++;
					yy = overFlow;
					xx = 0;
				}
			}
		}
		
		int fives = count / 5;
		
		for( int i = 0; i < fives; i ++ ){
			count -= 5;
			placeNextMarkAtPosition(5,xx,yy);
			
			xx ++; //move to next position
			yy --;
			
			if( yy < 0 ){ //if y overflows, go to next column and start over
				overFlow ++;
				yy = overFlow;
				xx = 0;
			}
			
			if( xx * horizontalSpacing > maxWidth ){
				overFlow ++;
				yy = overFlow;
				xx = 0;
			}
		}
		
		int remainder = count % 5;
		
		if( remainder > 0 ){
			placeNextMarkAtPosition(remainder,xx,yy);
		}
	}
}
