/*
 * Posts the configured notification name through the shared notification server when triggered.
 */
using UnityEngine;

public class BBClipNotification : BBClipEvent
{
    public string notification = string.Empty;

    //Activates the anim on trigger;
    public override void OnClipTrigger()
    {
        BBNotificationServer.instance.postNotification(notification);
    }
}
