/*
 * Lists saved bookmarks as prefab rows stacked downward under this object, with a note label
 * placed below the last row. Rebuilding waits for the notification server's late-load call and
 * then runs 0.2 seconds later. Each rebuild first destroys the rows made by the last one. The note
 * says there are no bookmarks, or, without unlimited bookmarks, how many remain according to a
 * stored count.
 */
using System;
using System.Collections;
using UnityEngine;

public class BBBookmarkListDisplay : MonoBehaviour
{
	/// <summary>
	/// Rows made by the last update, kept so the next update can destroy them.
	/// </summary>
	ArrayList bookmarks = new ArrayList();
	
	public GameObject bookmarkPrefab;
	
	/// <summary>
	/// Position for the next row, reset to zero on each update.
	/// </summary>
	Vector3 placement;
	public float spacing = 65;
	
	public BBUILabelContent note;
	
	public void Start()
	{
		//hey, you want this to stop being wonky? I already tried that.
		BBNotificationServer.instance.registerForLateLoad( this.gameObject );
	}
	
	public void lateLoad()
	{
		//hey, you want this to stop being wonky? I already tried that
		Invoke( "updateDisplay", 0.2f );
	}
	
	public void updateDisplay()
	{
		Debug.Log( "UPDATE BOOKMARK DISPLAY" );
		
		// Removing old rows keeps repeated updates from stacking duplicates.
		foreach( GameObject go in bookmarks )
			Destroy( go );
		
		bookmarks.Clear();
		
		placement = Vector3.zero;
		ArrayList names = BBGameController.instance.saveGameController.saveGameNames();
		
		#region logic for bookmark cardinality and more_string display on what's left
		if( !BBGameController.instance.character.hasBookmarks() )
		{
			note.setLabelContentKey( "bookmarks empty" );
		}
		else if( BBGameController.instance.character.inventoryItemQuantity( "canHaveUnlimitedBookmarks" ) == 0 )
		{
			note.setLabelContentKey( "bookmarks note" );
			
			//append note
			int count = PlayerPrefs.GetInt( "BBUnusedBookmarkCount", 0 );
			string remaining = BBConfigManager.instance.stringForKey( "bookmarks remaining" );
			remaining = remaining.Replace( "<insert>", "" + count );
			
			// Exactly one uses the singular text; a count of 3 keeps the plural "bookmarks
			// remaining" text.
			if( count == 1 )
			{
				remaining = BBConfigManager.instance.stringForKey( "bookmarks remaining singular" );
				remaining = remaining.Replace( "<insert>", "" + count );
			}
			
			// With bookmarks and unlimited bookmarks, neither branch runs and the note keeps its
			// earlier content.
			note.appendContent( "\n" + remaining );
		}
		#endregion
		
		foreach( string name in names )
		{
			Debug.Log( "UPDATE BOOKMARK DISPLAY " + name );
			
			GameObject go = NGUITools.AddChild( this.gameObject, bookmarkPrefab ) as GameObject;
			BBBookmarkItemDisplay bl = go.GetComponent<BBBookmarkItemDisplay>();
			bl.setBookmark( name );
			
			//position it
			go.transform.parent = this.transform;
			go.transform.localPosition = placement;
			go.transform.localScale = Vector3.one;
			
			bookmarks.Add( go );
			// With the default spacing of 65, rows sit at y 0, -65, -130 and so on.
			placement.y -= spacing;
		}
		
		// An extra gap goes before the note: with two rows placement is -130 after the loop and
		// the note lands at -195.
		placement.y -= spacing;
		note.transform.localPosition = placement;
	}
}
