// Stand-in for the sprite plugin (SpriteManager 2): PackedSprite and its bases SpriteBase and SpriteRoot,
// UVAnimation, and the bare types CSpriteFrame and TextureAnim that src's interfaces name.
// Nothing is drawn: a sprite keeps its current animation and frame, and Hide turns its Renderer off.
using UnityEngine;

/// <summary>The root of every sprite: tint, anchor and visibility.</summary>
public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, TEXTURE_OFFSET }

	public Color color = Color.white;
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.TEXTURE_OFFSET;

	/// <summary>The tint; kept, nothing is drawn.</summary>
	public Color Color { get { return color; } set { color = value; } }

	public void SetAnchor(ANCHOR_METHOD a) { anchor = a; }

	/// <summary>Hide(true) turns the sprite's Renderer off, Hide(false) on again.</summary>
	public void Hide(bool tf)
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.enabled = !tf;
	}
}

/// <summary>A sprite that plays animations: the state and the calls that need no animation list.</summary>
public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	protected AnimCompleteDelegate animCompleteDelegate;
	protected UVAnimation curAnim;
	protected bool animating;

	/// <summary>Called with the sprite when a finite animation ends; null clears it.</summary>
	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animCompleteDelegate = del; }

	public bool IsAnimating() { return animating; }

	/// <summary>Stops on the frame shown.</summary>
	public void PauseAnim() { animating = false; }

	/// <summary>Stops and rewinds the current animation, which stays current.</summary>
	public void StopAnim() { RevertToStatic(); }

	/// <summary>Stops and shows the static look (frame 0 of the current animation here).</summary>
	public void RevertToStatic()
	{
		animating = false;
		if (curAnim != null) curAnim.Rewind(0, 1);
	}
}

/// <summary>A sprite with a list of animations; the first is current from the start, paused on frame 0.
/// Frames advance in Update at the animation's framerate.</summary>
public class PackedSprite : SpriteBase
{
	public UVAnimation[] animations;

	float untilNext;	// seconds until the next frame

	UVAnimation Cur
	{
		get
		{
			if (curAnim == null && animations != null && animations.Length > 0) curAnim = animations[0];
			return curAnim;
		}
	}

	public UVAnimation GetCurAnim() { return Cur; }

	public void PlayAnim(int index) { PlayAnim(index, 0); }

	/// <summary>Restarts animation index from frame.</summary>
	public void PlayAnim(int index, int frame) { Play(animations[index], frame, 1); }

	public void PlayAnim(string name)
	{
		int i = IndexOf(name);
		if (i >= 0) PlayAnim(i);
	}

	public void PlayAnimInReverse(int index) { Play(animations[index], animations[index].frameCount - 1, -1); }

	/// <summary>Plays animation index unless it is the one playing.</summary>
	public void DoAnim(int index)
	{
		if (curAnim != animations[index] || !animating) PlayAnim(index);
	}

	public void DoAnim(string name)
	{
		int i = IndexOf(name);
		if (i >= 0) DoAnim(i);
	}

	public void SetCurFrame(int index)
	{
		if (Cur != null) Cur.curFrame = index;
	}

	public void SetFramerate(float fps)
	{
		if (Cur != null) Cur.framerate = fps;
	}

	int IndexOf(string name)
	{
		for (int i = 0; i < animations.Length; i++) if (animations[i].name == name) return i;
		return -1;
	}

	void Play(UVAnimation anim, int frame, int dir)
	{
		curAnim = anim;
		anim.Rewind(frame, dir);
		animating = true;
		untilNext = 1 / anim.framerate;
	}

	void Update()
	{
		if (!animating) return;
		untilNext -= Time.deltaTime;
		while (animating && untilNext <= 0.0001f)
		{
			untilNext += 1 / curAnim.framerate;
			if (!curAnim.Next()) End();
		}
	}

	/// <summary>A finite animation has played out: it stops on its last frame unless onAnimEnd says otherwise.</summary>
	void End()
	{
		animating = false;
		UVAnimation ended = curAnim;
		switch (ended.onAnimEnd)
		{
			case UVAnimation.ANIM_END_ACTION.Revert_To_Static: RevertToStatic(); break;
			case UVAnimation.ANIM_END_ACTION.Hide: Hide(true); break;
			case UVAnimation.ANIM_END_ACTION.Deactivate: gameObject.active = false; break;
			case UVAnimation.ANIM_END_ACTION.Destroy: Destroy(gameObject); break;
		}
		if (animCompleteDelegate != null) animCompleteDelegate(this);
		if (ended.onAnimEnd == UVAnimation.ANIM_END_ACTION.Play_Default_Anim && !animating) PlayAnim(0);
	}
}

/// <summary>One sprite animation: frames, rate, loops and what happens at its end.</summary>
public class UVAnimation
{
	public enum ANIM_END_ACTION { Do_Nothing, Revert_To_Static, Play_Default_Anim, Hide, Deactivate, Destroy }

	public string name;
	public int frameCount;
	public float framerate = 15;
	/// <summary>0 plays once, -1 loops for ever, n plays n more loops.</summary>
	public int loopCycles;
	public ANIM_END_ACTION onAnimEnd = ANIM_END_ACTION.Do_Nothing;

	internal int curFrame, stepDir = 1, numLoops;

	public int GetFrameCount() { return frameCount; }

	/// <summary>Seconds for all its loops; -1 when it loops for ever.</summary>
	public float GetDuration() { return loopCycles < 0 ? -1 : frameCount / framerate * (loopCycles + 1); }

	public int GetCurPosition() { return curFrame; }

	internal void Rewind(int frame, int dir)
	{
		curFrame = frame;
		stepDir = dir;
		numLoops = 0;
	}

	/// <summary>Steps a frame, looping as loopCycles allows; false at the end.</summary>
	internal bool Next()
	{
		int next = curFrame + stepDir;
		if (next >= 0 && next < frameCount)
		{
			curFrame = next;
			return true;
		}
		if (loopCycles != -1 && numLoops >= loopCycles) return false;
		numLoops++;
		curFrame = stepDir > 0 ? 0 : frameCount - 1;
		return true;
	}
}

/// <summary>A frame of a sprite animation; only named by src's interfaces.</summary>
public class CSpriteFrame { }

/// <summary>A texture animation of the sprite editor; only named by src's interfaces.</summary>
public class TextureAnim { }
