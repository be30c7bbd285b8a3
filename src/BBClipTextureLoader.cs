/*
 * Clears a texture widget at start and, when triggered or when loadOnStart is set, has
 * BBResourceLoader load resourceName into the widget's material.
 */
using UnityEngine;

public class BBClipTextureLoader : BBClipEvent
{

    public UITexture textureWidget;
    public string resourceName;
    public bool loadOnStart;

    public void Start()
    {
        if (textureWidget == null)
        {
            // Falls back to a UITexture on the same object when none is assigned.
            textureWidget = GetComponent<UITexture>();
        }

        textureWidget.mainTexture = null;

        if (loadOnStart == true)
        {
            OnClipTrigger();
        }
    }

    public override void OnClipTrigger()
    {
        textureWidget.mainTexture = null;
        BBResourceLoader.findFullRezImage(this, resourceName,textureWidget.material, 0, true);
    }
}
