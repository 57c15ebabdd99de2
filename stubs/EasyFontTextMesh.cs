// Stand-in for the EasyFont text renderer: keeps its text and colours (properties, so tweens can move
// them); the host prints the Text of those on screen.
using UnityEngine;

public class EasyFontTextMesh : Component
{
	string text = "";
	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color FontColorTop { get; set; }
	public Color FontColorBottom { get; set; }
}
