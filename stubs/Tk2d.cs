// Stand-in for 2D Toolkit (renderer and input): sprites keep the name, colour and scale they are given;
// a button raises Down when pressed, then Up and Pressed when released. Nothing is drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : Component
{
}

public class tk2dSpriteDefinition
{
	/// <summary>Blank placeholder art: every sprite is one unit square.</summary>
	public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, new Vector3(1, 1, 0)); }
}

public class tk2dSprite : Component
{
	public tk2dSpriteCollectionData Collection;
	public string spriteName = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition(); } }
	public void SetSprite(string name) { spriteName = name; }
	public void SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		Collection = collection;
		spriteName = name;
	}
}

public class tk2dSlicedSprite : Component
{
	public Color color = Color.white;
}

public class tk2dCamera : Component
{
}

public class tk2dButton : Component
{
	public delegate void ButtonHandler(tk2dButton source);
	public event ButtonHandler ButtonDownEvent;
	public event ButtonHandler ButtonUpEvent;
	public event ButtonHandler ButtonPressedEvent;

	/// <summary>The host's part: the finger goes down on the button.</summary>
	public void Press()
	{
		if (ButtonDownEvent != null) Engine.Guard(() => ButtonDownEvent(this));
	}

	/// <summary>The host's part: the finger lifts off the button.</summary>
	public void Release()
	{
		if (ButtonUpEvent != null) Engine.Guard(() => ButtonUpEvent(this));
		if (ButtonPressedEvent != null) Engine.Guard(() => ButtonPressedEvent(this));
	}
}
