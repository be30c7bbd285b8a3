using UnityEngine;

/// <summary>
/// Picks column count by orientation, then widens horizontal padding so the table fills the screen
/// width.
/// </summary>
public class BBUITableAutoSizer : MonoBehaviour {

	public UITable table;
	
	Vector3 startPosition;
	
	public int portraitColumns = 3;
	public int landscapeColumns = 5;
	
	public GameObject topSpacer;
	public GameObject bottomSpacer;
	
	public int newColumnPaddingCutoff = 52;
	
	public float paddingFactor = 0.9f;
	
	public bool accountForAspectScale = true;
	
	void OnDrawGizmos()
	{
		if(table==null)
		{
			table = GetComponent<UITable>();
		}
		
		if(table==null)
		{
			return;
		}
		
		// Turned off so the table is not laid out before this sizer sets its columns.
		table.repositionOnStart = false;
		
	}
	
	void Start()
	{
		startPosition = this.transform.localPosition;

		// Deferred a frame so orientation and child widgets are ready.
		BBAnimationHelper.playOnNextFrame(this,() => {
			autoSizeTable();
		});

	}
	
	void autoSizeTable()
	{
		if(BBOrientationController.instance.isLandscape)
		{
			table.columns = landscapeColumns;
		}
		else
		{
			table.columns = portraitColumns;
		}
		
		transform.localPosition = startPosition;
		Vector2 tablePadding = table.padding;
		// Padding starts at zero so the natural width is measured without previous spacing.
		tablePadding.x = 0;
		table.padding = tablePadding;
		
		table.Reposition();
		// get width that the table ends up taking
		//then readjust table padding until table takes full width
		Bounds tableBounds =  NGUIMath.CalculateRelativeWidgetBounds(this.transform);
		
		
		
		Debug.Log("bounds:  " + tableBounds.size.x);
		Debug.Log("BBOrientationController.screenWidth:  " + BBOrientationController.screenWidth);
		
		float tableWidth = tableBounds.size.x;
		
		if(accountForAspectScale)
		{
			tableWidth *= BBOrientationController.instance.aspectScale;
		}
		
		float spaceLeft = BBOrientationController.screenWidth - tableWidth;
		
		//we use column + 2 for width of screen
		//4 columns in landscape = 6 "columns" that go horizontally across the screen 
		//this gives us some margin
		
		float paddingAdding = spaceLeft/(table.columns + 2);
		
		Debug.Log("extraWidth:  " + spaceLeft);
		Debug.Log("paddingAdding:  " + paddingAdding);
		
		tablePadding = table.padding;
		tablePadding.x += paddingAdding * paddingFactor;
		
		//overall cap on row size so they don't get too wide
		if(tablePadding.x > newColumnPaddingCutoff)
		{
			table.columns = table.columns + 1;
			table.Reposition();
			
			tableBounds =  NGUIMath.CalculateRelativeWidgetBounds(this.transform);
			
			tableWidth = tableBounds.size.x;
		
			if(accountForAspectScale)
			{
				tableWidth *= BBOrientationController.instance.aspectScale;
			}
	
			
			spaceLeft = BBOrientationController.screenWidth - tableWidth;
			paddingAdding = spaceLeft/(table.columns + 2);
		
			Debug.Log("extraWidth:  " + spaceLeft);
			Debug.Log("paddingAdding:  " + paddingAdding);
			
			tablePadding = table.padding;
			tablePadding.x += paddingAdding * paddingFactor;
		}
		
		table.padding = tablePadding;
		
		table.Reposition();
		
		tableBounds =  NGUIMath.CalculateRelativeWidgetBounds(this.transform);
		
		tableWidth = tableBounds.size.x;
		
		//x is now half of what it should be so center it
		Vector3 position = this.transform.localPosition;
		// Shifts left by half the width plus one padding so the table is centred.
		position.x = (-tableWidth)/2 - tablePadding.x;
		transform.localPosition = position;

		table.Reposition();
		
		position = this.transform.localPosition;
		// The spacer sits 100 below the table's bottom to leave scroll room.
		position.y -= tableBounds.size.y + 100;
		position.x = 0;
		bottomSpacer.transform.localPosition = position;
		
		gameObject.BroadcastMessage("shiftOver",(int)(5 * BBOrientationController.instance.aspectScale),SendMessageOptions.DontRequireReceiver);
	}
}
