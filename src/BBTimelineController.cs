/*
 * Drives a timeline whose events are child objects laid out along x: an event's trigger time is
 * its world x minus the controller's x. Start gathers the active events, resets them and sets the
 * clock to minus the preroll; each Update advances the clock, hands the time to each event that
 * has started and not yet triggered, and moves the playhead to match. In the editor, OnDrawGizmos
 * previews the scene at the playhead's x with inGizmos set, so events can skip side effects.
 */
using UnityEngine;
using System.Collections.Generic;


public class BBTimelineController : MonoBehaviour
{
    public bool forcePlay = false;
    public float playbackSpeed = 10;
    public float preroll = .5f;
    public GameObject playHead;
    public GameObject blockingObject;
    public BBTimelineSound waitForSoundToLoad;

    private static BBTimelineController sharedInstance = null;
    /// <summary>
    /// Finds the first controller in the scene on first use and caches it; returns null with a log
    /// message when there is none.
    /// </summary>
    public static BBTimelineController instance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBTimelineController)) as BBTimelineController;
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBTimelineController object. You have to have exactly one BBTimelineController in the scene.");
                    return null;
                }
            }
            return sharedInstance;
        }
    }

    List<BBTimelineEvent> eventList = new List<BBTimelineEvent>();
    List<BBTimelineEvent> triggeredEvents = new List<BBTimelineEvent>();
    /// <summary>
    /// Timeline clock in seconds; values below zero are the preroll.
    /// </summary>
    float time = -1;
    Vector3 playHeadPosition;

    void OnDrawGizmos()
    {
        // Rebuilt on every gizmo pass so added, moved or deactivated children are picked up.
        eventList.Clear();

        addEventsFromGameObject(gameObject);

        float newTime = playHead.transform.localPosition.x;

        foreach (BBTimelineEvent e in eventList)
        {
            // Set only around each call so events can tell an editor preview from playback.
            e.inGizmos = true;
            e.setClipTime(newTime);
            e.inGizmos = false;
        }
    }


    public void jumpToTime(float newTime)
    {
        time = newTime;
    }

    public void addEventsFromGameObject(GameObject parent)
    {
        
        float originX = this.transform.position.x;

        foreach (Transform c in parent.transform)
        {
            if (c.gameObject.activeInHierarchy == false)
            {
                continue;
            }
            
            BBTimelineEvent ev = c.gameObject.GetComponent<BBTimelineEvent>();
            if (ev != null)
            {
                // A controller at x 10 and an event at x 13 gives triggerTime 3.
                ev.triggerTime = ev.transform.position.x - originX;
                eventList.Add(ev);
            }
            // Recurses into every active child, so nested events are found too; an inactive
            // object's whole subtree is skipped by the check above.
            addEventsFromGameObject(c.gameObject);
        }
    }

    public void Start()
    {
        if (blockingObject != null)
        {
            blockingObject.SetActive(true);
        }

        BBNotificationServer.instance.postNotification("BBKillMusic");
        BBAnimationHelper.playOnNextFrame(this, () =>
        {
            BBNotificationServer.instance.postNotification("BBKillMusic");
        });
        

        addEventsFromGameObject(gameObject);

        foreach (BBTimelineEvent e in eventList)
        {
            // Clears any triggered state left over, so every gathered event starts fresh.
            e.hasTriggered = false;
        }

        playHeadPosition = playHead.transform.localPosition;
        
        if (playHeadPosition.x > 0)
        {
            time = playHeadPosition.x;
        }
        
        Debug.Log("Setting Pre-Roll");
        time = -preroll;
    }


    public void Update()
    {
        // Holds the clock while the watched sound's clip still reports zero length.
        if (waitForSoundToLoad != null && waitForSoundToLoad.audio.clip.length == 0)
        {
            Debug.Log("waiting for aound to load before starting");
            return;
        }

        // Pulls the clock back to minus the preroll if jumpToTime set it lower; otherwise advances
        // it by the frame time.
        if (time < -preroll)
        {
            time = -preroll;    
        } else {
            time += Time.deltaTime;
        }

        triggeredEvents.Clear();
        
        foreach (BBTimelineEvent e in eventList)
        {
            // Destroyed events, such as a fired BBTimelineDestroyer, compare equal to null in
            // Unity and are skipped.
            if (e == null || e.hasTriggered)
            {
                continue;
            }

            // Events wait until the clock reaches their trigger time, then get the time every
            // frame until they mark themselves triggered.
            if (e.triggerTime > time)
            {
                continue;
            }

            e.setClipTime(time);
        }
        
        // The playhead's x mirrors the clock, so one unit along x is one second.
        playHeadPosition.x = time;
        playHead.transform.localPosition = playHeadPosition;
    }
}
