using UnityEngine;

/// <summary>
/// A piece of a broken box; Dispose removes it.
/// </summary>
public class BreakBoxPice : MonoBehaviour {

	public void Dispose()
	{
		Destroy(gameObject);
	}
}
