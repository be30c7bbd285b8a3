/*
 * Starts the autoplayer when tapped; the first set flag picks the mode, in the order book reading,
 * all images, stop at main menu, with plain autoplay when none is set.
 */
using UnityEngine;

public class BBAutoPlayerAction : MonoBehaviour
{
		public bool readLikeBook;
		public bool allImages;
		public bool stopAtMain;
	
		void OnClick()
		{
				if(readLikeBook)
				{
					BBAutoPlayer.instance.BBStartAutoplayReadLikeBookNotification();
				}
				else if(allImages)
				{	
					BBAutoPlayer.instance.BBStartAutoplayAllImagesNotification();
				}
				else if(stopAtMain)
				{
						BBAutoPlayer.instance.BBStartAutoplayStopAtMainMenuNotification();
				}
				else
				{
						BBAutoPlayer.instance.BBStartAutoplayNotification();
				}
		}
}
