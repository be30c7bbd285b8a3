using UnityEngine;
using System.Collections;

/// <summary>
/// On the object tagged "masterLayout": lays the current section out as pages of NGUI widgets that
/// fit the screen at the reader's font size (text runs, inline images, link buttons), and runs what
/// a link starts: a jump to another section, a dice roll, a popup link or a fight.
/// </summary>
public class BBMasterLayout : MonoBehaviour
{
	public BBPageFlipper pageFlipper;
	public BBImageManager imageManager;
	/// <summary>
	/// textPrefab is a UILabel; linkPrefab a UILabel with a BoxCollider and a BBStoryLinkAction.
	/// </summary>
	public GameObject textPrefab;
	public GameObject linkPrefab;
	/// <summary>
	/// Each style's font shows the matching font of the reader's set in BBFontController.
	/// </summary>
	public UIFont regularFont;
	public UIFont boldFont;
	public UIFont italicFont;
	public float margin = 40f;
	public float lineSpacing = 1.25f;
	public int pageCount;

	BBSection section;
	ArrayList pages = new ArrayList();
	bool needsReflow;
	Vector3 sectionEnd;

	// The layout cursor: the page being filled, the top of the next line, the run of words gathered
	// for it (runX is where the run starts) and the labels already placed on that line.
	BBLayoutPage page;
	float top;
	float left;
	float columnWidth;
	float fontSize;
	float lineHeight;
	float cursorY;
	float runX;
	string runText;
	UIFont font;
	string align;
	bool filteredOut;
	ArrayList lineLabels = new ArrayList();

	BBRollLink rollingLink;
	BBDiceThrower diceThrower;

	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBUpdateFont");
		reflowWithSection(BBGameController.instance.section);
		pageFlipper.doSectionChangeFlip(false);
	}

	void LateUpdate()
	{
		if (needsReflow)
		{
			needsReflow = false;
			reflowWithSection(section);
		}
	}

	/// <summary>
	/// Posted when the font size, the font style or free choice changes.
	/// </summary>
	public void BBUpdateFont()
	{
		reflowWithSection(section);
	}

	public void setSectionNeedsReflow()
	{
		needsReflow = true;
	}

	/// <summary>
	/// Goes to the section, shows its first page and autosaves. -1 is death, or the end of a non-game
	/// book: back to the main menu.
	/// </summary>
	public void linkActionTo(int sectionID)
	{
		BBGameController controller = BBGameController.instance;
		controller.changeSection(sectionID);
		if (sectionID == -1)
		{
			BBNotificationServer.instance.postNotification("BBPlayTheEnd");
			GameObject.Find("BBSceneLoader").GetComponent<BBSceneLoader>().fadeAndloadScene("mainMenu");
			return;
		}

		imageManager.clearCache();
		reflowWithSection(controller.section);
		pageFlipper.doSectionChangeFlip(true);
		if (!controller.nonGameBook)
		{
			controller.autoSave();
		}
	}

	/// <summary>
	/// Rebuilds the pages and shows the flipper's page (or the last one). A new section's configs are
	/// applied first; a reflow of the same section keeps the temporary ones added since.
	/// </summary>
	public void reflowWithSection(BBSection newSection)
	{
		if (newSection != section)
		{
			newSection.applyConfigs();
		}
		section = newSection;

		imageManager.releaseImages();
		foreach (BBLayoutPage oldPage in pages)
		{
			oldPage.gameObject.SetActive(false);
			Destroy(oldPage.gameObject);
		}
		pages.Clear();

		BBFontController fonts = BBFontController.instance;
		fonts.currentFontSize = PlayerPrefs.GetFloat("BBFontSize", 10f);
		fontSize = fonts.currentFontSize;
		regularFont.dynamicFont = fonts.regularTextFont();
		boldFont.dynamicFont = fonts.boldTextFont();
		italicFont.dynamicFont = fonts.italicTextFont();
		lineHeight = fontSize * lineSpacing;
		columnWidth = Screen.width - 2 * margin;
		left = -Screen.width / 2f + margin;
		top = Screen.height / 2f - margin;

		runX = 0;
		runText = string.Empty;
		filteredOut = false;
		lineLabels.Clear();
		newPage();

		// The section's number heads the first page.
		font = boldFont;
		align = "center";
		addWord(string.Empty + section.displayID);
		finishLine();
		font = regularFont;
		align = "left";

		foreach (object token in section.tokenList)
		{
			if (token is string)
			{
				addWord((string)token);
			}
			else if (token is BBStoryLink)
			{
				addLink((BBStoryLink)token);
			}
			else
			{
				addRecord((Hashtable)token);
			}
		}
		finishLine();
		sectionEnd = new Vector3(0, cursorY, 0);

		pageCount = pages.Count;
		pageFlipper.showPage(Mathf.Min(pageFlipper.pageIndex, pageCount - 1));
	}

	/// <summary>
	/// Only the shown page is active; the last one ends with the spacer decoration.
	/// </summary>
	public void showPage(int index)
	{
		for (int i = 0; i < pages.Count; i++)
		{
			((BBLayoutPage)pages[i]).setVisible(i == index);
		}

		BBSpacerController spacers = BBSpacerController.instance;
		spacers.clearSpacers(section.sectionID);
		if (index == pageCount - 1)
		{
			spacers.showTextureAtPoint(sectionEnd - new Vector3(0, spacers.spacerSizeY / 2, 0), gameObject);
		}
	}

	void newPage()
	{
		GameObject pageObject = new GameObject("page_" + pages.Count);
		pageObject.layer = gameObject.layer;
		pageObject.transform.parent = transform;
		pageObject.transform.localPosition = Vector3.zero;
		pageObject.transform.localScale = Vector3.one;
		page = pageObject.AddComponent<BBLayoutPage>();
		pages.Add(page);
		cursorY = top;
	}

	/// <summary>
	/// Starts a new page when the next height doesn't fit, unless the page is still empty.
	/// </summary>
	void ensureRoom(float height)
	{
		if (cursorY - height < -top && cursorY < top)
		{
			newPage();
		}
	}

	void addRecord(Hashtable record)
	{
		string type = record["type"] as string;
		if (type == "indent")
		{
			endRun();
			runX += fontSize * 2;
		}
		else if (type == "parabreak")
		{
			finishLine();
			cursorY -= lineHeight / 2;
		}
		else if (type == "clearline")
		{
			finishLine();
		}
		else if (type == "pagebreak")
		{
			finishLine();
			if (cursorY < top)
			{
				newPage();
			}
		}
		else if (type == "font")
		{
			endRun();
			font = fontForStyle(record["value"] as string);
		}
		else if (type == "align")
		{
			finishLine();
			align = record["value"] as string;
		}
		else if (type == "image" && !filteredOut)
		{
			addImage(record["value"] as string);
		}
		else if (type == "filter")
		{
			filteredOut = BBConfigManager.checkFilter(record);
		}
	}

	UIFont fontForStyle(string style)
	{
		if (style == "bold")
		{
			return boldFont;
		}
		if (style == "italic")
		{
			return italicFont;
		}
		return regularFont;
	}

	/// <summary>
	/// Words and images a section filter leaves out are not shown; its links show, inactive.
	/// </summary>
	void addWord(string word)
	{
		if (filteredOut)
		{
			return;
		}
		string text = runText.Length == 0 ? word : runText + " " + word;
		if (runX + textWidth(text) > columnWidth && (runText.Length > 0 || lineLabels.Count > 0))
		{
			finishLine();
			text = word;
		}
		runText = text;
	}

	/// <summary>
	/// Places the gathered run as one label; a line holds one run per font change.
	/// </summary>
	void endRun()
	{
		if (runText.Length == 0)
		{
			return;
		}
		if (lineLabels.Count == 0)
		{
			ensureRoom(lineHeight);
		}

		float width = textWidth(runText);
		UILabel label = addLabel(textPrefab, runText);
		label.transform.localPosition = new Vector3(left + runX + width / 2, cursorY - lineHeight / 2, 0);
		lineLabels.Add(label);
		runX += width + textWidth(" ");
		runText = string.Empty;
	}

	void finishLine()
	{
		endRun();
		if (lineLabels.Count > 0)
		{
			float spare = columnWidth - (runX - textWidth(" "));
			float shift = 0;
			if (align == "center")
			{
				shift = spare / 2;
			}
			else if (align == "right")
			{
				shift = spare;
			}
			foreach (UILabel label in lineLabels)
			{
				label.transform.localPosition += new Vector3(shift, 0, 0);
			}
			cursorY -= lineHeight;
		}
		lineLabels.Clear();
		runX = 0;
	}

	/// <summary>
	/// The link's text, with the number of the section it leads to; named "Autoplay_activeLink"
	/// when the reader can follow it.
	/// </summary>
	void addLink(BBStoryLink link)
	{
		finishLine();
		string text = link.text;
		if (link.sectionID > 0)
		{
			text += " (" + link.displaySection + ")";
		}

		UILabel label = addLabel(linkPrefab, text);
		label.lineWidth = (int)columnWidth;
		Vector2 size = label.relativeSize;
		label.GetComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1);
		size *= fontSize;
		ensureRoom(size.y);
		label.transform.parent = page.transform;
		label.transform.localPosition = new Vector3(left + size.x / 2, cursorY - size.y / 2, 0);
		cursorY -= size.y + lineHeight / 2;

		BBStoryLinkAction action = label.GetComponent<BBStoryLinkAction>();
		action.storyLink = link;
		action.masterLayout = this;
		action.isActive = linkIsActive(link);
		if (action.isActive)
		{
			label.gameObject.name = "Autoplay_activeLink";
		}
		else
		{
			label.gameObject.name = "inactiveLink";
			label.color = Color.gray;
		}
	}

	/// <summary>
	/// A plain link the section's filters kept out of its exits is inactive, unless free choice is
	/// on; any link is inactive once its own rule says it is used.
	/// </summary>
	bool linkIsActive(BBStoryLink link)
	{
		if (link.delegateAction == string.Empty && !section.exits.Contains(link)
		    && !BBConfigManager.instance.boolForKey("freeReadModeActive"))
		{
			return false;
		}
		return link.isActiveFor(BBGameController.instance.character);
	}

	void addImage(string imageName)
	{
		finishLine();
		BBInlineImage image = imageManager.imageWithName(imageName, page.gameObject);
		ensureRoom(image.finalHeight);
		image.transform.parent = page.transform;
		image.transform.localPosition = new Vector3(0, cursorY - image.finalHeight / 2, 0);
		cursorY -= image.finalHeight + lineHeight / 2;
	}

	UILabel addLabel(GameObject prefab, string text)
	{
		GameObject labelObject = NGUITools.AddChild(page.gameObject, prefab);
		labelObject.transform.localScale = new Vector3(fontSize, fontSize, 1);
		UILabel label = labelObject.GetComponent<UILabel>();
		label.font = font;
		label.text = text;
		return label;
	}

	float textWidth(string text)
	{
		return font.CalculatePrintedSize(text, false, UIFont.SymbolStyle.Uncolored).x * fontSize;
	}

	// ---- Rolls: intro popup when multipart, the dice, the result popup, its sound, then done.

	public void startRoll(BBRollLink link)
	{
		rollingLink = link;
		if (link.isSimpleRoll())
		{
			throwDice();
			return;
		}
		BBUIPopupPanel.popupSingleButton(link.multipartRollPopupIntroContent(), link.multipartRollPopupIntroOKButton(), "throwDice", gameObject, false);
	}

	public void startLuckRoll(BBRollLink link)
	{
		startRoll(link);
	}

	public void startStatRoll(BBRollLink link)
	{
		startRoll(link);
	}

	public void startModRoll(BBRollLink link)
	{
		startRoll(link);
	}

	public void startSkillRoll(BBRollLink link)
	{
		startRoll(link);
	}

	public void startDifficultyCheck(BBRollLink link)
	{
		startRoll(link);
	}

	/// <summary>
	/// Quick dice skip the animation, after a short delay so that a popup closing now does not
	/// close the result popup with it.
	/// </summary>
	public void throwDice()
	{
		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		diceThrower.reset();
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "rollDidFinishWithValues";
		BBNotificationServer.instance.postNotification("BBPlayRoll");
		if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1)
		{
			Invoke("doQuickRoll", 0.55f);
			return;
		}
		rollingLink.rollWithDiceThrower(diceThrower);
	}

	void doQuickRoll()
	{
		rollingLink.quickRoll(diceThrower);
	}

	/// <summary>
	/// The dice callback, with the ArrayList of the values thrown.
	/// </summary>
	public void rollDidFinishWithValues(ArrayList values)
	{
		BBAchievementController.instance.diceDidRollWithResults(values);
		int total = 0;
		foreach (int value in values)
		{
			total += value;
		}
		rollingLink.rollDidCompleteWithTotal(total);
		BBUIPopupPanel.popupSingleButton(rollingLink.simpleRollPopupContent(), rollingLink.simpleRollPopupOkButton(), "rollPopupDidClose", gameObject, false);
	}

	public void rollPopupDidClose()
	{
		diceThrower.reset();
		string sound = rollingLink.finalSoundName();
		GameObject soundFX = GameObject.Find("SoundFX");
		if (sound != null && soundFX != null)
		{
			soundFX.SendMessage("playSoundWithName", sound, SendMessageOptions.DontRequireReceiver);
		}
		rollDidComplete();
	}

	/// <summary>
	/// A roll, popup or fight is over: autosave, and lay the page out again so the link shows used.
	/// </summary>
	public void rollDidComplete()
	{
		BBGameController.instance.autoSave();
		reflowWithSection(section);
	}

	// ---- Popup links: the link runs its own popup and reports back with popupRollDidComplete.

	public void startItemLink(BBPopupLink link)
	{
		link.popupDelegate = gameObject;
		link.doPopup();
	}

	public void startTrade(BBPopupLink link)
	{
		BBNotificationServer.instance.postNotification("BBPlayTradeSound");
		startItemLink(link);
	}

	public void startRiddleLink(BBPopupLink link)
	{
		startItemLink(link);
	}

	public void startInputLink(BBPopupLink link)
	{
		startItemLink(link);
	}

	/// <summary>
	/// A link of a class named by its record: a roll or a popup link.
	/// </summary>
	public void startSpecialLink(BBStoryLink link)
	{
		if (link is BBRollLink)
		{
			startRoll((BBRollLink)link);
			return;
		}
		startItemLink((BBPopupLink)link);
	}

	public void popupRollDidComplete()
	{
		rollDidComplete();
	}

	// ---- Fights: the scene's combat controller runs them and ends with rollDidComplete.

	public void startCombatRoll(BBCombatLink link)
	{
		BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
		GACombatController combat = FindObjectOfType(typeof(GACombatController)) as GACombatController;
		combat.startCombat(link);
	}

	public void startFFCombatRoll(BBCombatLink link)
	{
		startCombatRoll(link);
	}

	public void startZombieCombatRoll(BBCombatLink link)
	{
		startCombatRoll(link);
	}
}
