/*
 * Plays named sprite sequences on this object's SpriteRenderer, stepping one frame every 0.1
 * seconds divided by timeSclae and catching up several frames on long deltas. Unlike the UI
 * variant, it also drives the object's active state. Play activates the object, Stop deactivates
 * it, and StopAndSetFrame reactivates it so the chosen frame stays visible. A non-looping sequence
 * returns to frame 0 after its last frame and stops, which hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

#region -- Image Frame animation ----
/// <summary>
/// Plays sprite sequences on the SpriteRenderer of this object.
/// </summary>
[AddComponentMenu("Custom/FrameAnimation (UI)"), RequireComponent(typeof(SpriteRenderer))]
[DisallowMultipleComponent]
public class SpriteFrameAnimationComponent : MonoBehaviour
{
    [System.Serializable]
    public class AnimationInfo
    {
        public string name;
        public Sprite[] sprites;

    }
    
    public AnimationInfo[] animations;
    public float timeSclae = 1;
    public bool autoDestroy = false;    
    public bool autoPlay = true;
    public bool loop=true;
    public string defaultName;

    
    private SpriteRenderer frameSprite;
    float intervalTime = 0.1f;

    private float curTime = 0;
    private bool isPlaying = false;
    private int curIndex = 0;
    private Sprite[] curSprites;
        

    private void Awake() 
    {   
       frameSprite = GetComponent<SpriteRenderer>(); 

       if(!string.IsNullOrEmpty(defaultName))
       {
            if(GetAnimation(defaultName) == null)
            {
              Debug.LogWarning("FrameAnimationComponent dault animtion not find");
              return;
            }
           
            isPlaying = true;
            Play(defaultName,loop);
            // Play has reset curIndex to 0, and this shows the first sprite before any Update.
            PlayFrame(0);
       }
    }

    // Use this for initialization
    void Start () 
	{

	}

    // Update is called once per frame
    void Update()
    {
        if (isPlaying)
        {
            // Single-sprite sequences are never stepped; their sprite appears only through
            // PlayFrame.
            if(curSprites.Length>1)
            {
                curTime += Time.deltaTime;
                float interval = intervalTime / timeSclae;

                // With timeSclae 0.5 the interval is 0.2 seconds, so a 0.5-second delta advances
                // two frames and carries 0.1.
                while(curTime >=interval)
                {
                    curTime-=interval;
                    curIndex++;

                    if (curIndex >= curSprites.Length)
                    {
                        // Steps are one at a time, so the wrap always gives 0; without loop, that
                        // first frame is shown just before Stop hides the object.
                        curIndex %= curSprites.Length;
                        if(!loop)
                        {
                          PlayFrame(curIndex);
                          Stop();
                          return;
                        }
                    }
                    PlayFrame(curIndex);

                }

            }
        }
    }
  
    private AnimationInfo GetAnimation(string name)
    {
        
     for(int i=0; i<animations.Length; ++i)
        {
            if (name == animations[i].name)
                return animations[i];
        }
        return null;
    }

    public void SetEffectScale(Vector3 scale)
    {
        // The renderer is on this same GameObject, so this scales the object itself.
        frameSprite.transform.localScale = scale;
    }

    public void Play(string animationName,bool loop=true)
    {
        
        curIndex = 0;
        AnimationInfo info = GetAnimation(animationName);

         if(info== null)
        {
            Debug.LogError("animation not find");
            return;
        }
        // Update does not run on an inactive object, so activating here lets a sequence restart
        // after Stop has hidden it.
        gameObject.SetActive(true);
        curSprites = info.sprites;
        this.loop = loop;
        isPlaying = true; 
                
    }


    void PlayFrame(int index)
    {

        if(curSprites==null)
        {
            return;
        }
        if(index>=curSprites.Length)
        {

            Debug.LogWarning("帧数超过最大帧数");
            return;
        }

        curIndex = index;
        frameSprite.sprite = curSprites[index];
    }

    public void Stop()
    {
        isPlaying = false;
        curSprites = null;

        // The object is hidden on every stop; StopAndSetFrame shows it again.
        gameObject.SetActive(false);

        if (autoDestroy)
        {
            Destroy(gameObject);
        }
    }

    public void StopAndSetFrame(int index)
    {
        // The frame is set while curSprites still holds the sequence; with autoDestroy,
        // reactivating after Stop does not cancel the destruction.
        PlayFrame(index);
        Stop();
        gameObject.SetActive(true);
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }
}

#endregion
