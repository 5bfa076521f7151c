// Stand-in for 2D Toolkit (tk2d): its text, UI and sprite components, as the game's scripts call
// them. Click and CurrentClip are stand-in only, for the host.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;
	public void Click() => OnClick?.Invoke();
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn;
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public tk2dSpriteAnimationClip GetClipByName(string name) => new tk2dSpriteAnimationClip { name = name };
	public void Play(tk2dSpriteAnimationClip clip) => CurrentClip = clip;
}
