/*
 * Drives the game unattended through a coroutine that looks at the current scene on each pass and
 * simulates taps. It dismisses the autoplay popup, waits while dice are active and flips pages
 * forward. It then follows story links or handles the main menu, book cover, art gallery and
 * achievements scenes. The public start methods set mode flags and restart the loop, and those
 * flags steer link choice toward random links, sections in ID order, or only sections with images.
 * Screenshots are taken around steps when enabled, and the object persists across scene loads so
 * the loop carries on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BBAutoPlayer : MonoBehaviour
{
		public bool autoplayNow = false;
		public bool autoplayStop = false;
		public bool stopAtMainMenu = false;
		public bool takeScreenshots = false;
		public bool jumpToAllImages = false;
		public bool readLikeBook = false;
		public int bookSectionIndex;
		public string screenShotDirectory ="/Users/player/Desktop/unityScreenShots/";

		
		private int screenshotCount;
		/// <summary>
		/// Next section ID that jumpToNextImage checks; it only moves upward, so each image section
		/// is linked once per component lifetime.
		/// </summary>
		private int imageSectionStart = 1;
		/// <summary>
		/// Cleared by the autoplayStop check or by checkMainMenu in stop-at-main-menu mode, which
		/// ends playLoop at its next loop test.
		/// </summary>
		private bool doAutoplay = false;
		private List<BBStoryLinkAction> activeStoryLinks = new List<BBStoryLinkAction>();
	
		private static BBAutoPlayer sharedInstance;
		public static BBAutoPlayer instance
		{
				get
				{
					// The scene is searched only while the cache is null; if no component exists,
					// a message is logged and null is returned.
					if (sharedInstance == null)
					{
							sharedInstance = FindObjectOfType(typeof(BBAutoPlayer)) as BBAutoPlayer;

							if (sharedInstance == null)
							{
									Debug.Log("Could not locate a BBAutoPlayer object. You have to have exactly one BBAutoPlayer in the scene.");
							}
					}

					return sharedInstance;
				}
		}

		// Use this for initialization
		void Start ()
		{
				// Keeps the component, and the coroutine it runs, alive when clicks load other
				// scenes.
				DontDestroyOnLoad(gameObject);
		}
		
		public void BBStartAutoplayNotification ()
		{	
				// Each start ends a loop already running, so only one playLoop runs at a time.
				StopAllCoroutines();
				StartCoroutine(playLoop());
		}

		public void BBStartAutoplayStopAtMainMenuNotification()
		{
				// checkMainMenu consumes and resets this flag, ending the loop when level 1 is
				// next reached with no active links.
				stopAtMainMenu = true;
				StopAllCoroutines();
				StartCoroutine(playLoop());
		}

		public void BBStartAutoplayReadLikeBookNotification()
		{
				// Also sets stopAtMainMenu, so the run ends at the main menu instead of starting a
				// new game there.
				readLikeBook = true;
				stopAtMainMenu = true;
				StopAllCoroutines();
				StartCoroutine(playLoop());
		}

		public void BBStartAutoplayAllImagesNotification()
		{
				Debug.Log("BBStartAutoplayAllImagesNotification");
				jumpToAllImages = true;
				stopAtMainMenu = true;
				StopAllCoroutines();
				StartCoroutine(playLoop());
		}

		bool diceAreActive()
		{
				// An active die means a roll is still showing, so playLoop waits instead of
				// flipping or clicking.
				BBDie[] dice = FindObjectsOfType(typeof(BBDie)) as BBDie[];
				
				foreach(BBDie die in dice)
				{		
						if(die.gameObject.activeSelf)
						{
								return true;
						}
				}
				
				return false;
		}

		void takePicture()
		{
				if(!takeScreenshots)
				{
						return;
				}
				// Files are numbered by a counter kept for the component's lifetime, e.g.
				// Screenshot_0.png, then Screenshot_1.png; the directory is concatenated as is, so
				// it needs a trailing separator.
				Application.CaptureScreenshot(screenShotDirectory + "Screenshot_" + screenshotCount + ".png");
				screenshotCount++;
		}

		/// main loop
		IEnumerator playLoop()
		{
				doAutoplay = true;

				while(doAutoplay)
				{
						
						// Setting autoplayStop, for example from the Inspector, ends the loop at
						// the next pass; it is reset so a later start is not stopped at once.
						if(autoplayStop)
						{
								doAutoplay = false;
								autoplayStop = false;
								continue;
						}
						
						// A popup takes priority: it is captured before and after the click, with
						// pauses to let it open and close.
						GameObject popup = GameObject.Find("AutoplayPopupButton_0");
						if(popup != null)
						{
								takePicture();
								yield return new WaitForSeconds(0.3f);
								popup.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
								yield return new WaitForSeconds(0.35f);		
								takePicture();
								yield return new WaitForSeconds(0.3f);
						}
						else if(diceAreActive())
						{
								yield return new WaitForSeconds(0.2f);
						}
						else
						{
								BBPageFlipper[] pageFlipper = FindObjectsOfType(typeof(BBPageFlipper)) as BBPageFlipper[];
								
								// Flips only while the first flipper is short of its last page;
								// e.g. with pageCount 4 it flips from pages 0, 1 and 2, and at
								// page 3 falls through to link handling.
								if(pageFlipper.Length > 0 && pageFlipper[0].pageIndex < pageFlipper[0].masterLayout.pageCount-1)
								{
										pageFlipper[0].BBFlipForward();
										yield return new WaitForSeconds(0.2f);
								}
								else
								{
										yield return new WaitForSeconds(0.3f);
										
										// Links are gathered fresh on each pass, because the page
										// or scene may have changed since the previous one.
										loadActiveStoryLinks();
										
										// Book mode clicks even with no active link, because
										// readLikeABook picks its target by section ID rather than
										// from the list.
										if(readLikeBook)
										{
												Debug.Log("readLikeBook pre click");
												takePicture();
												clickActiveStoryLink();	
												yield return new WaitForSeconds(0.6f);
												Debug.Log("readLikeBook post click and wait");
										}
										else if(activeStoryLinks.Count > 0)
										{
												Debug.Log("pre click");
												takePicture();
												clickActiveStoryLink();	
												yield return new WaitForSeconds(1.2f);
												Debug.Log("post click and wait");
										}
										else if(Application.loadedLevel == 1)
										{
												BBConfigManager.instance.writeUsedConfigsToDisk();
												yield return new WaitForSeconds(1.2f);
												checkMainMenu();
												yield return new WaitForSeconds(1.2f);
												
												
										}
										else if(Application.loadedLevelName == "bookCover")
										{
												yield return new WaitForSeconds(1.20f);
												checkBookCover();
												yield return new WaitForSeconds(0.2f);	
										}
										else if(Application.loadedLevelName == "artGallery")
										{
												yield return new WaitForSeconds(1.2f);
												
												// Each active gallery button is opened and then
												// closed through bigImage, and afterwards the first
												// scene-load action is clicked to leave the gallery.
												GameObject bigImageObject = GameObject.Find("bigImage");
												BBBotZArtGalleryButton[] galleryButtons = FindObjectsOfType(typeof(BBBotZArtGalleryButton)) as BBBotZArtGalleryButton[];
												
												takePicture();
												
												foreach(BBBotZArtGalleryButton galleryButton in galleryButtons)
												{
														if(galleryButton.gameObject.activeSelf)
														{
																galleryButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
																yield return new WaitForSeconds(0.6f);
																bigImageObject.SendMessage("doCloseImage", SendMessageOptions.DontRequireReceiver);
																yield return new WaitForSeconds(0.3f);
														}
												}
												
												BBSimpleSceneLoadAction[] loadActions = FindObjectsOfType(typeof(BBSimpleSceneLoadAction)) as BBSimpleSceneLoadAction[];
												loadActions[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
												yield return new WaitForSeconds(0.2f);	
												
										}
										else if(Application.loadedLevelName == "achievements")
										{
												yield return new WaitForSeconds(1.2f);
												
												// Same pattern as the gallery: open each active
												// achievement, close its popup with unPop, then
												// leave through the first scene-load action.
												GameObject popObject = GameObject.Find ("BBAchievementPopup");
												
												takePicture();
												
												BBAchievementButton[] achievementButtons = FindObjectsOfType(typeof(BBAchievementButton)) as BBAchievementButton[];
												
												foreach(BBAchievementButton achievementButton in achievementButtons)
												{
														if(achievementButton.gameObject.activeSelf)
														{
																achievementButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
																yield return new WaitForSeconds(0.6f);
																popObject.SendMessage("unPop", SendMessageOptions.DontRequireReceiver);
																yield return new WaitForSeconds(0.3f);
														}
												}
												
												BBSimpleSceneLoadAction[] loadActions = FindObjectsOfType(typeof(BBSimpleSceneLoadAction)) as BBSimpleSceneLoadAction[];
												loadActions[0].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
												yield return new WaitForSeconds(0.2f);	
										}
										else
										{
												// Nothing recognized to do in this scene, so wait
												// briefly and look again.
												yield return new WaitForSeconds(0.1f);	
										}
								}
						}
				}
		}
		
		void checkBookCover()
		{
				GameObject bookCoverButton = GameObject.Find("Autoplay_bookCover");
				if(bookCoverButton != null)
				{
						bookCoverButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
		}
		void checkMainMenu()
		{			
				// In stop mode the run ends here and the flag is reset, so nothing is clicked on
				// the menu.
				if(stopAtMainMenu)
				{
						doAutoplay = false;
						stopAtMainMenu = false;
						return;
				}
				
				Debug.Log("level " + Application.loadedLevel);
				
				if(Application.loadedLevel != 1)
				{
						return;
				}
				
				int rando =  UnityEngine.Random.Range(0, 5);
				if(rando < 5)
				{
						// Starts a game through the first player-state action found, if there is
						// one.
						BBCheckPlayerStateAction[] starter = FindObjectsOfType(typeof(BBCheckPlayerStateAction)) as BBCheckPlayerStateAction[];
						
						if(starter.Length > 0)
						{
								starter[0].OnClick();
						}
				}
				else
				{
						BBSimpleSceneLoadAction[] loadActions = FindObjectsOfType(typeof(BBSimpleSceneLoadAction)) as BBSimpleSceneLoadAction[];
						int index = UnityEngine.Random.Range(0, loadActions.Length);
						loadActions[index].OnClick();
				}
		}

		void loadActiveStoryLinks()
		{
				// Only links on objects named Autoplay_activeLink count, and the list is rebuilt
				// from scratch on each call.
				activeStoryLinks.Clear();
				BBStoryLinkAction[] storylinks = FindObjectsOfType(typeof(BBStoryLinkAction)) as BBStoryLinkAction[];
				
				foreach(BBStoryLinkAction storylink in storylinks)
				{
						if(storylink.gameObject.name == "Autoplay_activeLink")
						{
								activeStoryLinks.Add(storylink);
						}
				}
		}
	
		void clickActiveStoryLink()
		{
				// Mode precedence: all images first, then book order, then a single link, then a
				// random pick among several.
				if(jumpToAllImages)
				{
						jumpToNextImage();
				}
				else if(readLikeBook)
				{
						readLikeABook();
				}
				else if(activeStoryLinks.Count == 1)
				{
						activeStoryLinks[0].OnClick();
				}
				else
				{					
						// Reached only with two or more links; the int form of Range excludes its
						// upper bound, so 3 links give index 0, 1 or 2.
						int index =  UnityEngine.Random.Range(0, activeStoryLinks.Count);
						activeStoryLinks[index].OnClick();
						activeStoryLinks.Clear();
				}
		}

		void jumpToNextImage()
		{	
				BBMasterLayout masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
				
				// Scans IDs upward and advances past each one checked; e.g. if sections 1 and 2
				// have no image and 3 has one, it links to 3 and the next call starts at 4.
				while(imageSectionStart < 10000)
				{
						BBSection section = BBGameController.instance.book.sectionWithID(imageSectionStart);
						int targetID = imageSectionStart;
						imageSectionStart++;
						
						if(section.hasImage)
						{
								masterLayout.linkActionTo(targetID);
								return;
						}
				}
				
				// Once ID 9999 has been passed, the mode switches off and the layout is linked to
				// -1.
				jumpToAllImages = false;
				masterLayout.linkActionTo(-1);
		}
		
		void readLikeABook()
		{
				BBMasterLayout masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
				
				int maxSectionID = BBGameController.instance.book.maxSectionID();
				// One section per call, from bookSectionIndex up to and including maxSectionID;
				// past that, the mode ends and -1 is linked.
				if(bookSectionIndex <= maxSectionID)
				{
						int sectionID = bookSectionIndex;
						bookSectionIndex++;
						masterLayout.linkActionTo(sectionID);
				}
				else
				{
						readLikeBook = false;
						masterLayout.linkActionTo(-1);
				}
		}
}
