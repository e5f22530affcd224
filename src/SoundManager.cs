/*
 * Plays named sound effects through one AudioSource and caches each loaded clip by name.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private AudioSource mAudioSource;

    //存得都是克隆的prefabs
    Hashtable mSoundPool = new Hashtable();

    public static SoundManager Instance;
    private float mLastClickTime;//上次最新时间，防止重复调用
    private string mLastSoundName = string.Empty;

    public void Awake()
    {
        this.mAudioSource = this.GetComponent<AudioSource>();
        if (this.mAudioSource == null)
        {
            mAudioSource = gameObject.AddComponent<AudioSource>();
        }
        SoundManager.Instance = this;
    }

    //声音名字取自资源(变体的全名)
    public void PlaySound(string path)
    {
        float cur = Time.realtimeSinceStartup;
        // The same name requested again within 0.2 seconds of real time is dropped; a different
        // name is not blocked and becomes the new reference.
        if (Mathf.Abs(mLastClickTime - cur) < 0.2f && path.Equals(mLastSoundName))
        {
            return;
        }
        mLastSoundName = path;
        mLastClickTime = cur;

        if (this.mSoundPool.ContainsKey(path))
        {
            var clip = (AudioClip)mSoundPool[path];
            this.mAudioSource.PlayOneShot(clip);

        }
        else
        {
            // Clips load from Resources/Sound/ plus the name on first use. A missing clip is not
            // cached, so later calls try the load again and stay silent.
            AudioClip clip = (AudioClip)Resources.Load("Sound/" + path, typeof(AudioClip));
            if (clip != null)
            {
                this.mSoundPool.Add(path, clip);
                this.mAudioSource.PlayOneShot(clip);
            }
        }

    }
}
