// Stand-in for SpriteStudio's SsSprite (the component that plays an animation) and SsAnimation
// (the animation asset). Frames advance with time at the animation's frame rate; PlayCount is how
// many times an animation plays (0 loops for ever) and it stops on its last frame after the last
// play. Its enums and attributes are the project's own (UnifiedEnum.cs, SsAttribute.cs).
using UnityEngine;

public class SsAnimation
{
	/// <summary>Frames per second.</summary>
	public int FPS = 30;
	/// <summary>The number of frames; a blank animation (no art) lasts half a second.</summary>
	public int FrameCount = 15;
}

public class SsSprite : MonoBehaviour
{
	/// <summary>A sprite that is given no animation holds a blank one.</summary>
	[SerializeField] SsAnimation mAnimation = new SsAnimation();
	[SerializeField] float mAnimFrame;
	[SerializeField] int mPlayCount;
	[SerializeField] bool mIsPlaying = true;
	int mPlayedCount;

	/// <summary>Setting an animation starts it from its first frame.</summary>
	public SsAnimation Animation
	{
		get { return mAnimation; }
		set
		{
			mAnimation = value;
			mAnimFrame = 0;
			mPlayedCount = 0;
			mIsPlaying = value != null;
		}
	}

	public float AnimFrame
	{
		get { return mAnimFrame; }
		set { mAnimFrame = value; }
	}

	/// <summary>How many times the animation plays; 0 loops for ever. Setting it starts the count again.</summary>
	public int PlayCount
	{
		get { return mPlayCount; }
		set
		{
			mPlayCount = value;
			mPlayedCount = 0;
		}
	}

	/// <summary>Plays on from the current frame; an animation that has finished plays its count again.</summary>
	public void Play()
	{
		if (mPlayCount > 0 && mPlayedCount >= mPlayCount) mPlayedCount = 0;
		mIsPlaying = mAnimation != null;
	}

	public void Pause()
	{
		mIsPlaying = false;
	}

	void Update()
	{
		if (!mIsPlaying || mAnimation == null || mAnimation.FrameCount <= 0) return;
		mAnimFrame += Time.deltaTime * mAnimation.FPS;
		while (mAnimFrame >= mAnimation.FrameCount)
		{
			mPlayedCount++;
			if (mPlayCount > 0 && mPlayedCount >= mPlayCount)
			{
				mAnimFrame = mAnimation.FrameCount - 1;
				mIsPlaying = false;
				return;
			}
			mAnimFrame -= mAnimation.FrameCount;
		}
	}
}
