/*
 * Plays all game audio through one shared component. Awake sets up a single looping music source
 * and a pool of five effect sources, and loads the sound and music switches from PlayerPrefs.
 * Other code reaches it through the static instance and calls the public play methods. Those
 * methods pass clips to the private helpers, which check the switches before playing anything. The
 * setters save the switches and, for music, start or stop the track at once.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	//MUSIC SECTION
	private AudioSource _musicAudio = null;
	public AudioClip swordAttack1 = null;
	public AudioClip jump = null;
	public AudioClip landSound = null;
	public AudioClip dartLevel0 = null;
	public AudioClip dartLevel1 = null;
	public AudioClip dartLevel2 = null;
	public AudioClip floodAttack = null;
	public AudioClip floodAttackBoss = null;
	public AudioClip arrowHit = null;
	public AudioClip arrow = null;
	public AudioClip metalHit = null;
	public AudioClip heroHu = null;
	public AudioClip catchDiamond = null;
	public AudioClip touchSound = null;
	public AudioClip coinSound = null;
	public AudioClip[] enemyDies = null;
	public AudioClip heroDie = null;
	public AudioClip dragonRecall = null;
    public AudioClip correctSound = null;
	private int _enemyDieIndex = 0;
	public AudioClip[] bgMusics = null;
	public AudioClip[] bgBosses = null;
	public AudioClip startGameSound = null;
    private bool _isSound = true;
    private bool _isMusic = true;
	public static SoundManager instance = null;
    public AudioSource soundStepSource = null;
    public AudioSource lightFireSource = null;
    public AudioSource explosionSound = null;
    public AudioSource flyBossSound = null;
    AudioSource[] _soundFx = new AudioSource[5];
	int _soundIndex = 0;
	
	void Awake() {
		// The first SoundManager to wake becomes the shared instance that callers reach through
		// SoundManager.instance.
		if (instance == null) {
			//instance is in the 1st instance of SoundManager
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		
		// The music source is created at run time rather than assigned in the inspector, and is
		// set to loop at half volume.
		_musicAudio = gameObject.AddComponent<AudioSource>();
		_musicAudio.loop = true;
		_musicAudio.volume = .5f;

        // Five pooled sources let short effects overlap, because each new effect goes to the next
        // source instead of cutting off the one still playing.
        for(int i = 0; i < 5; ++i)
        {
            _soundFx[i] = gameObject.AddComponent<AudioSource>();
        }

        // Both keys default to 1, so a fresh install starts with sound and music on.
        _isMusic = isMusicOn();
        _isSound = isSoundOn();
	}
	
	void Start () {
    }

    public bool isSoundOn()
    {
        int val = PlayerPrefs.GetInt("is_sound_on", 1);
        return val == 1;
    }

    public bool isMusicOn()
    {
        int val = PlayerPrefs.GetInt("is_music_on", 1);
        return val == 1;
    }

    /// <summary>
    /// Saves 1 for on and 0 for off. The switch only affects effects started after this call.
    /// </summary>
    public void setSoundOn(bool val)
    {
        _isSound = val;
        int intVal = 0;
        if (_isSound)
            intVal = 1;
        PlayerPrefs.SetInt("is_sound_on", intVal);
    }

    /// <summary>
    /// Unlike setSoundOn, this acts right away. Turning music on always switches to bgMusics[0],
    /// whatever track was playing before.
    /// </summary>
    public void setMusicOn(bool val)
    {
        _isMusic = val;
        int intVal = 0;
        if (_isMusic)
        {
            intVal = 1;
            playBackgroundMusic();
        }
        else
        {
            _stopMusic();
        }
        PlayerPrefs.SetInt("is_music_on", intVal);
    }
	
   /// <summary>
   /// Uses the pool in turn. Setting the clip replaces whatever that source was playing. The index
   /// moves on even when sound is off; after 4 it returns to 0.
   /// </summary>
   void _playSFX(AudioClip auc)
	{
        if (_isSound)
        {
            _soundFx[_soundIndex].clip = auc;
            _soundFx[_soundIndex].Play();
        }

        _soundIndex ++;
        if(_soundIndex > 4)
        {
            _soundIndex = 0;
        }
	}

    /// <summary>
    /// PlayOneShot adds the clip on top of the source's current sound, at the given volume. This
    /// overload wraps after index 2, so it cycles through sources 0 to 2.
    /// </summary>
    void _playSFX(AudioClip auc, float vol)
    {
        if (_isSound)
        {
            _soundFx[_soundIndex].PlayOneShot(auc, vol);
        }

        _soundIndex ++;
        if(_soundIndex > 2)
        {
            _soundIndex = 0;
        }
    }

	/// <summary>
	/// Stops the current track first. When music is off, nothing new starts.
	/// </summary>
	void _playMusic(AudioClip auc) {
		_stopMusic();
        if (_isMusic)
        {
            _musicAudio.clip = auc;
            if (_musicAudio.isPlaying)
                return;
            _musicAudio.Play();
        }
	}

	void _stopMusic() {
		if (_musicAudio.isPlaying)
			_musicAudio.Stop();
	}
	
	public void playSwordAttack()
	{
		_playSFX (swordAttack1);
	}

    public void playJump()
    {
        _playSFX(jump);
    }

    public void playCorrect()
    {
        _playSFX(correctSound);
    }

    public void playFloodAttack()
    {
        _playSFX(floodAttack);
    }

    public void playDragonRecall()
    {
        _playSFX(dragonRecall);
    }

    public void playFloodAttackBoss()
    {
        _playSFX(floodAttackBoss);
    }

    /// <summary>
    /// The step sound is only started when it isn't already playing, so calls made every frame
    /// while walking don't keep restarting it.
    /// </summary>
    public void playWalk()
    {
        if (!soundStepSource.isPlaying && _isSound)
            soundStepSource.Play();
    }

    public void playFireLight()
    {
        if (_isSound)
            lightFireSource.Play();
    }

    public void playFlyBossSound()
    {
        if (_isSound && !flyBossSound.isPlaying)
            flyBossSound.Play();
    }

    public void playExplosion()
    {
        if (_isSound)
            explosionSound.Play();
    }

    public void playLand()
    {
        _playSFX(landSound);
    }

	/// <summary>
	/// Any level other than 0 or 1, for example 5 or -1, plays dartLevel2.
	/// </summary>
	public void playDart(int level = 0)
	{
		if (level == 0)
			_playSFX (dartLevel0);
		else if (level == 1)
			_playSFX (dartLevel1);
		else
			_playSFX (dartLevel2);
	}

    public void playArrow()
    {
        _playSFX(arrow);
    }

    public void playArrowHit()
    {
        _playSFX(arrowHit);
    }

    public void playMetalHit()
    {
        _playSFX(metalHit);
    }

	public void playEnemyDie()
	{
		// The index moves forward before it is used, so the first call plays enemyDies[1], then 2,
		// then 0. The array needs at least three clips.
		_enemyDieIndex ++;
		if (_enemyDieIndex > 2)
			_enemyDieIndex = 0;
		
		_playSFX(enemyDies[_enemyDieIndex]);
	}

    public void playHeroHu()
    {
        _playSFX (heroHu);
	}

	public void playStartGame()
	{
		_playSFX(startGameSound);
		// Invoke looks the method up by its name string, so renaming playTitleMusic would quietly
		// stop the title music from starting three seconds later.
		Invoke ("playTitleMusic", 3f);
	}

    public void playCatchedDiamond()
    {
        _playSFX(catchDiamond);
    }

    public void playTouch()
    {
        _playSFX(touchSound);
    }

    public void playCoin()
    {
        _playSFX(coinSound);
    }

    public void playHeroDie()
    {
        _playSFX(heroDie);
    }

    public void playTitleMusic()
    {
        // bgMusics needs at least two entries for this index.
        _playMusic(bgMusics[1]);
    }

	public void playBackgroundMusic()
	{
		_playMusic (bgMusics[0]);
	}

	public void playBossMusic()
	{
		_playMusic (bgBosses [0]);
	}

	public void stopBackgroundMusic()
	{
		_stopMusic ();
	}
}
