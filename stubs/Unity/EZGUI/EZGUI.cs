// Stand-in for the EZ GUI / SpriteManager 2 kit (global namespace): sprites keep their animations and call
// the complete-delegate when a played animation ends (blank art: each animation 16 frames at 30 fps);
// SpriteText holds its text; UIButton keeps the script and method a press invokes; UIPanelManager makes
// one child panel current and active; UIScrollList holds real items under its
// child "Mover", as EZ GUI does.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public struct SPRITE_FRAME
{
	public int index;
}

public class UVAnimation
{
	public enum ANIM_END_ACTION { Do_Nothing, Revert_To_Static, Play_Default_Anim, Hide, Deactivate, Destroy }

	/// <summary>Blank art: an animation nothing filled has this many frames.</summary>
	internal const int BlankFrames = 16;

	readonly List<SPRITE_FRAME> frames = new List<SPRITE_FRAME>();
	internal bool blank = true;
	public string name = "";
	public ANIM_END_ACTION onAnimEnd = ANIM_END_ACTION.Do_Nothing;
	public bool loopReverse;
	public float framerate = 30f;
	public int loopCycles;

	public SPRITE_FRAME GetFrame(int frame)
	{
		return blank ? new SPRITE_FRAME { index = frame } : frames[frame];
	}

	public int GetFrameCount()
	{
		return blank ? BlankFrames : frames.Count;
	}

	public void AppendAnim(SPRITE_FRAME[] anim)
	{
		blank = false;
		frames.AddRange(anim);
	}

	/// <summary>Seconds one play lasts, or -1 for an endless loop.</summary>
	internal float Duration
	{
		get
		{
			if (loopCycles < 0) return -1;
			float once = GetFrameCount() / (framerate > 0 ? framerate : 30f);
			return once * (loopCycles + 1) * (loopReverse ? 2 : 1);
		}
	}
}

public interface IUIObject
{
	Transform transform { get; }
}

public interface IUIListObject : IUIObject
{
}

public class SpriteRoot : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public float width = 1f;
	public float height = 1f;
	public bool hidden;

	public void Hide(bool tf) { hidden = tf; }

	public bool IsHidden() { return hidden; }
}

public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	AnimCompleteDelegate animCompleteDelegate;
	internal UVAnimation playing;
	float endsAt;
	bool paused;

	internal virtual UVAnimation Animation(int index) { return null; }

	internal virtual UVAnimation Animation(string name) { return null; }

	internal void Play(UVAnimation anim)
	{
		playing = anim ?? new UVAnimation();
		paused = false;
		float d = playing.Duration;
		endsAt = d < 0 ? float.MaxValue : Engine.Now + d;
	}

	public void PlayAnim(int index) { Play(Animation(index)); }

	public void PlayAnim(string name) { Play(Animation(name)); }

	public void StopAnim() { playing = null; }

	public bool IsAnimating() { return playing != null && !paused; }

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animCompleteDelegate = del; }

	internal void Pause() { paused = true; }

	void Update()
	{
		if (playing == null || paused || Engine.Now + 1e-4f < endsAt) return;
		UVAnimation done = playing;
		playing = null;
		if (done.onAnimEnd == UVAnimation.ANIM_END_ACTION.Destroy) Destroy(gameObject);
		else if (done.onAnimEnd == UVAnimation.ANIM_END_ACTION.Deactivate) gameObject.active = false;
		else if (done.onAnimEnd == UVAnimation.ANIM_END_ACTION.Hide) Hide(true);
		if (animCompleteDelegate != null) animCompleteDelegate(this);
	}
}

public class AutoSpriteBase : SpriteBase
{
	/// <summary>Blank art: a sprite starts with twelve blank animations.</summary>
	public UVAnimation[] animations = Blank(12);
	public int defaultAnim;
	public int state;

	static UVAnimation[] Blank(int count)
	{
		UVAnimation[] a = new UVAnimation[count];
		for (int i = 0; i < count; i++) a[i] = new UVAnimation();
		return a;
	}

	internal override UVAnimation Animation(int index)
	{
		return index >= 0 && index < animations.Length ? animations[index] : null;
	}

	internal override UVAnimation Animation(string name)
	{
		foreach (UVAnimation a in animations)
			if (a.name == name) return a;
		return null;
	}

	public void AddAnimation(UVAnimation anim)
	{
		List<UVAnimation> list = new List<UVAnimation>(animations);
		list.Add(anim);
		animations = list.ToArray();
	}

	public void DoAnim(int index)
	{
		if (playing == null || playing != Animation(index)) PlayAnim(index);
	}

	public void PauseAnim() { Pause(); }

	/// <summary>
	/// The frame argument is ignored here, unlike SpriteManager 2, which starts the animation at
	/// that frame.
	/// </summary>
	public void PlayAnim(int index, int frame) { PlayAnim(index); }

	public void PlayAnim(string name, int frame) { PlayAnim(name); }

	/// <summary>
	/// The empty body leaves the frame as it was, unlike SpriteManager 2, which jumps the current
	/// animation to that frame.
	/// </summary>
	public void SetCurFrame(int index) { }

	public void SetState(int index) { state = index; }
}

public class PackedSprite : AutoSpriteBase
{
}

public class SimpleSprite : SpriteBase
{
}

public class AutoSpriteControlBase : AutoSpriteBase
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public CONTROL_STATE currentState = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState { get { return currentState; } }

	/// <summary>
	/// This only stores the state, whereas EZ GUI also switches the button's look to the art for
	/// that state.
	/// </summary>
	public void SetControlState(CONTROL_STATE s) { currentState = s; }
}

public class UIRadioBtn : AutoSpriteControlBase
{
}

public class UIPanelTab : UIRadioBtn
{
	/// <summary>The page a press of the tab brings in, before its method is invoked.</summary>
	public UIPanelManager panelManager;
	public UIPanelBase panel;
}

public class UIProgressBar : AutoSpriteControlBase
{
	public float value;

	public float Value
	{
		get { return value; }
		set { this.value = value; }
	}
}

public class SpriteText : MonoBehaviour
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value; }
	}
}

public class UIPanelBase : MonoBehaviour
{
	/// <summary>Dismissed, the panel's objects are deactivated; when off, the panel only goes out of sight (scale 0)
	/// and its scripts keep running.</summary>
	public bool deactivateAllOnDismiss = true;

	internal void Show(bool shown)
	{
		if (shown || deactivateAllOnDismiss) gameObject.SetActiveRecursively(shown);
		if (!deactivateAllOnDismiss) transform.localScale = new Vector3(shown ? 1 : 0, shown ? 1 : 0, 1);
	}
}

public class UIPanelManager : MonoBehaviour
{
	UIPanelBase current;

	public UIPanelBase CurrentPanel
	{
		get { return current; }
		set { current = value; }
	}

	/// <summary>The child panel of that name becomes current and active; the one before is dismissed.</summary>
	public void BringIn(string panelName)
	{
		Transform panel = transform.Find(panelName);
		if (current != null && current.transform != panel) current.Show(false);
		current = panel.GetComponent<UIPanelBase>();
		current.Show(true);
	}

	public void Dismiss()
	{
		if (current != null) current.Show(false);
		current = null;
	}
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}

public class UIScrollList : MonoBehaviour
{
	readonly List<UIListItemContainer> items = new List<UIListItemContainer>();
	int scrollIndex;

	public int Count { get { return items.Count; } }

	/// <summary>The index of the item scrolled to.</summary>
	public int ScrollIndex
	{
		get { return scrollIndex; }
		set { scrollIndex = value; }
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		GameObject item = (GameObject)Instantiate(prefab);
		UIListItemContainer container = item.GetComponent<UIListItemContainer>();
		AddItem(container);
		return container;
	}

	public void AddItem(IUIListObject item)
	{
		UIListItemContainer container = item as UIListItemContainer ?? item.transform.GetComponent<UIListItemContainer>();
		container.transform.parent = transform.Find("Mover");
		items.Add(container);
	}

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void RemoveItem(int index, bool destroy)
	{
		UIListItemContainer item = items[index];
		items.RemoveAt(index);
		if (destroy) Destroy(item.gameObject);
		else item.transform.parent = null;
	}

	public void RemoveItem(IUIListObject item, bool destroy)
	{
		int index = items.IndexOf(item as UIListItemContainer);
		if (index >= 0) RemoveItem(index, destroy);
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0) RemoveItem(items.Count - 1, destroy);
		scrollIndex = 0;
	}

	public void ScrollListTo(float pos)
	{
		scrollIndex = items.Count == 0 ? 0 : (int)System.Math.Round(pos * (items.Count - 1));
	}

	/// <summary>
	/// The scroll time is ignored and the index is set at once, whereas EZ GUI scrolls the list to
	/// the item over that many seconds.
	/// </summary>
	public void ScrollToItem(int index, float scrollTime)
	{
		scrollIndex = index;
	}
}
