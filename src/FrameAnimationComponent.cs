/*
 * Plays named sprite sequences on a UI Image through overrideSprite, advancing one frame every 0.1
 * seconds divided by timeSclae. Awake starts defaultName if it is set, Play selects a sequence,
 * and Update steps through it. Update catches up several frames when one delta spans several
 * intervals. A non-looping sequence shows its first frame again after the last one and stops, and
 * Stop clears the sequence and may destroy the object.
 */
using UnityEngine;
using UnityEngine.UI;

#region -- Image Frame animation ----
[AddComponentMenu("Custom/FrameAnimation (UI)"), RequireComponent(typeof(Image))]
[DisallowMultipleComponent]
public class FrameAnimationComponent : MonoBehaviour
{
    [System.Serializable]
    public class AnimationInfo
    {
        public string name;
        public Sprite[] sprites;

    }
    
    /// <summary>
    /// Looked up by exact name; with duplicate names the first entry wins.
    /// </summary>
    public AnimationInfo[] animations;
    /// <summary>
    /// Speed multiplier: 2 halves the frame interval to 0.05 seconds.
    /// </summary>
    public float timeSclae = 1;
    public bool autoDestroy = false;    
    public bool autoPlay = true;
    public bool loop=true;
    public string defaultName;

    
    private Image frameImage;
    float intervalTime = 0.1f;

    private float curTime = 0;
    private bool isPlaying = false;
    private int curIndex = 0;
    private Sprite[] curSprites;
        

    private void Awake() 
    {   
       frameImage = GetComponent<Image>(); 

       if(!string.IsNullOrEmpty(defaultName))
       {
            if(GetAnimation(defaultName) == null)
            {
              Debug.LogWarning("FrameAnimationComponent dault animtion not find");
              return;
            }
           
            isPlaying = true;
            Play(defaultName,loop);
            // Play has reset curIndex to 0, and this shows the first sprite at once, before any
            // Update.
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
            // Sequences of one sprite are not stepped, so only an explicit PlayFrame, as in Awake,
            // shows their frame.
            if(curSprites.Length>1)
            {
                curTime += Time.deltaTime;
                float interval = intervalTime / timeSclae;

                // Whole intervals are consumed and the remainder is kept: at interval 0.1, a
                // 0.25-second delta advances two frames and carries 0.05.
                while(curTime >=interval)
                {
                    curTime-=interval;
                    curIndex++;

                    if (curIndex >= curSprites.Length)
                    {
                        // curIndex grows by one at a time, so this wrap always lands on 0.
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

    public void Play(string animationName,bool loop=true)
    {
        
        curIndex = 0;
        AnimationInfo info = GetAnimation(animationName);

         if(info== null)
        {
            Debug.LogError("animation not find");
            return;
        }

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
        // overrideSprite takes precedence over the Image's own sprite, which stays unchanged.
        frameImage.overrideSprite = curSprites[index];
        
    }

    public void Stop()
    {
        isPlaying = false;
        curSprites = null;
        if (autoDestroy)
        {
            Destroy(gameObject);
        }
    }

    public void StopAndSetFrame(int index)
    {
        // The frame is set before Stop clears curSprites.
        PlayFrame(index);
        Stop();
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }
}

#endregion
