/*
 * Plays one randomly chosen commentary clip through the object's AudioSource for each event. Every
 * call replaces the clip and restarts playback, which cuts off any clip still playing.
 * playCommentary picks the four, six or general pool according to the runs scored.
 */
using UnityEngine;

public class CommentaryManager : MonoBehaviour {
    private AudioSource _audioSource;
    public AudioClip[] _clips;
    public AudioClip[] _fourClips;
    public AudioClip[] _sixClips;
    public AudioClip[] _bowledClips;
    public AudioClip[] _catchClips;
    public AudioClip[] _fieldClips;
    public AudioClip _howzatClips;

    private int totalclips = 1;
	// Use this for initialization
	
    void Awake(){
        _audioSource = GetComponent<AudioSource>();
        // Caches the pool size. Random.Range with int arguments excludes its upper limit, so every
        // index in _clips can be drawn.
        totalclips = _clips.Length;
    }

    public void playBowledCommentary()
    {
        _audioSource.clip = _bowledClips[Random.Range(0, _bowledClips.Length)];
        _audioSource.Play();
    }

    public void playCatchCommentary()
    {
        _audioSource.clip = _catchClips[Random.Range(0, _catchClips.Length)];
        _audioSource.Play();
    }

    public void playFieldCommentary()
    {
        _audioSource.clip = _fieldClips[Random.Range(0, _fieldClips.Length)];
        _audioSource.Play();
    }

    public void playLbwHowzThat()
    {
        _audioSource.clip = _howzatClips;
        _audioSource.Play();
    }

    public void playCommentary(int runs, float time)
    {
        if (runs == 4)
        {
            _audioSource.clip = _fourClips[Random.Range(0, _fourClips.Length)];
        }
        else if (runs == 6)
        {
            _audioSource.clip = _sixClips[Random.Range(0, _sixClips.Length)];
        }
        else
        {
            // Any run count other than 4 or 6, including 0, uses the general pool.
            _audioSource.clip = _clips[Random.Range(0, totalclips)];
        }
        
        _audioSource.Play();
    }
}
