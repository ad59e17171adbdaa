/*
 * Scales the AudioSource pitch once at start by a random factor; 10 gives 0.9 to 1.1.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXPitchRandomizer : MonoBehaviour
    {
        public float randomPercent = 10;


        void Start()
        {
            this.transform.GetComponent<AudioSource>().pitch *= 1f + Random.Range(-this.randomPercent / 100f, this.randomPercent / 100f);
        }
    }
}
