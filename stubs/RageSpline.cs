// Stand-in for the RageSpline renderer: keeps its outline colour, draws nothing.
using UnityEngine;

public class RageSpline : Component
{
	public Color outlineColor1;
	public void RefreshMesh() { }
}
