/*
 * A timeline event that plays the attached AudioSource from the point matching the timeline time,
 * and draws the clip's waveform in the editor. Its game object is destroyed at start when the
 * BBMusicOn preference is 0 or unset; otherwise it observes a fade-out notification that lowers
 * the volume to zero over half a second.
 */
using UnityEngine;


public class BBTimelineSound : BBTimelineEvent
{

    private float[] samples;
    private Vector3 gizPosSave = Vector3.zero;
    private float linesPerSecond = 100;
    

    void Start()
    {
        if (PlayerPrefs.GetInt("BBMusicOn",0) == 0)
        {
            Destroy(gameObject);
            return;
        }

        // The observed name matches the private fade-out method below.
        BBNotificationServer.instance.addObserver(this.gameObject, "BBTimelineSoundFadeOutNotification");
        

    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        
        Vector3 t = transform.position;
        // This local shadows the inherited duration field; the drawing uses the clip's length
        // instead.
        float duration = audio.clip.length;

        // Holds every channel's samples interleaved, so its length is samples times channels.
        samples = new float[audio.clip.samples * audio.clip.channels];
        // Seconds per array entry: a 2-second stereo clip at 44100 Hz fills 176400 floats, so each
        // index moves 2 / 176400 of a unit along x.
        float timeScale = duration / samples.Length;

        //we want lets say 100 lines per second
        float numLines =  (linesPerSecond * duration);
        // Aims for linesPerSecond lines per second of audio; the same clip steps 176400 / 200 =
        // 882 entries per line.
        int sampleStep = (int)(samples.Length / numLines);

        audio.clip.GetData(samples, 0);
        int i = 0;



        Vector3 startPos = t;

        Vector3 fromPoint = t;
        Vector3 toPoint = t;

        while (i < samples.Length)
        {

            // Line x is this object's x plus the sample's time.
            fromPoint.x = startPos.x + i * timeScale;
            toPoint.x = startPos.x + i * timeScale;
            // Each line is vertical and centred on the object's y, with its length equal to the
            // sample value.
            toPoint.y = startPos.y + samples[i] / 2.0f;
            fromPoint.y = startPos.y - samples[i] / 2.0f;
            Gizmos.DrawLine(fromPoint, toPoint);
            i += sampleStep;
        }

        gizPosSave = t;
        t.x += duration / 2.0f;
        Gizmos.DrawWireCube(t, new Vector3(duration, 1, 1));
    }

    public override void setClipTime(float time)
    {
        if (inGizmos)
        {
            return;
        }

        // Jumping back before the start allows the sound to play again, once its time comes.
        if (time < triggerTime)
        {
            hasTriggered = false;
            return;
        }
        
        // While it is already playing, later frames leave it alone; once playback stops it may
        // restart, but the length check below stops that past the clip's end.
        if ((hasTriggered == true) && (audio.isPlaying == true))
        {
            return;
        }

        hasTriggered = true;
        Debug.Log("trggerAtTime " + time + " " + gameObject.name);
        float localTime = (time - triggerTime);
        Debug.Log("playing clip " + localTime + " " + audio.clip.length);
        
        if (localTime >= audio.clip.length)
        {
            return;
        }
        
        Debug.Log("playing clip " + audio.clip);
        // Seeks into the clip so a late or jumped start stays in sync: trigger 3 and time 4.5
        // start playback 1.5 seconds in.
        audio.time = localTime;
        audio.Play();
    }

    private void BBTimelineSoundFadeOutNotification()
    {
        Debug.Log("Why is this happpening to me?");

        // The fade starts from the volume at the moment of the notification.
        float initVol = audio.volume;

        BBAnimationHelper.lerpMe(this, 0.5f, (float lerpValue) => 
        {
            // The AudioSource may be gone before the half-second fade ends, so each step checks
            // first.
            if (audio == null)
            {
                return;
            }
            audio.volume = Mathf.Lerp(initVol,0,lerpValue);
        });
    }
}
