/*
 * Plays game audio through one scene instance that registers itself statically at Start. The click
 * source's enabled flag doubles as the sound-effects switch and the music source's as the music
 * switch. Both are restored from PlayerPrefs and default to on the first time.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
	
	public AudioSource musicBackGround;
	public AudioSource levelComplited;
	public AudioSource click;
	public AudioSource scissor;
	public AudioSource flower;
	static Sounds mInst = null;
	void Start () {
		mInst = this;

		if (!PlayerPrefs.HasKey("music"))
		{
			PlayerPrefs.SetInt("music", 1);
			PlayerPrefs.SetInt("sound", 1);
		}


		setMusic(PlayerPrefs.GetInt("music"));
		setSound(PlayerPrefs.GetInt("sound"));
	}
	public static void playClick()
	{
		if (mInst == null)
			return;

		mInst.click.Play();
	}
	public static void playScissor()
	{
		if (mInst == null)
			return;
		if (mInst.click.enabled)
			mInst.scissor.Play();
	}
	public static void playLevelComplited()
	{
		if (mInst == null)
			return;
		// The completion jingle follows the music switch, not the sound switch.
		if (mInst.musicBackGround.enabled)
			mInst.levelComplited.Play();
	}
	public static void playMusic()
	{
		mInst.musicBackGround.Play();
	}
	public static AudioSource playFlower()
	{
		if (mInst == null)
			return null;
		if (!mInst.click.enabled)
			return null;
	
		// Each call plays its own clone so that sounds can overlap, and the caller gets the clone
		// back.
		AudioSource clone = Instantiate(mInst.flower) as AudioSource;
		clone.Play();
		return clone;
	}
	public static void setMusic(int inBool)
	{
		if (mInst == null)
			return;
		mInst.musicBackGround.enabled = (inBool == 1);
		mInst.musicBackGround.Play();
	}
	public static void setSound(int inBool)
	{
		if (mInst == null)
			return;
		mInst.click.enabled = (inBool == 1);
	}
}
