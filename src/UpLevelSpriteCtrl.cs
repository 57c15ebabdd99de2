using UnityEngine;

/// <summary>
/// Base of an upgrade tile in the garage: the part's image, the next price, level pips and a
/// background that lights up when something on its board can be bought.
/// </summary>
public abstract class UpLevelSpriteCtrl : MonoBehaviour {
	public tk2dSprite image;
	public EasyFontTextMesh moneyText;
	public tk2dSprite[] levels;
	public tk2dSlicedSprite bg;

	/// <summary>
	/// Shrinks the sprite to fit a width of size units, keeping its aspect ratio, as CarModule does.
	/// </summary>
	public void SetImage(tk2dSpriteCollectionData data, string spriteName, float size)
	{
		image.SetSprite(data, spriteName);
		if (size < image.CurrentSprite.GetUntrimmedBounds().size.x)
		{
			float v = size / image.CurrentSprite.GetUntrimmedBounds().size.x;
			image.transform.localScale = new Vector3(v, v, 1);
		}
	}

	public void SetMoneyText(string text)
	{
		moneyText.Text = text;
	}

	/// <summary>
	/// Lights pips 0..level inclusive, as CarModule does; -1 darkens them all.
	/// </summary>
	public void SetLevel(int level)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			if (i <= level)
				levels[i].color = new Color(1, 1, 1, 1);
			else
				levels[i].color = new Color(0, 0, 0, 1);
		}
	}

	public void SetBgLight()
	{
		bg.color = new Color(1, 135 / 255f, 0, 204 / 255f);
	}

	public void SetBgNomral()
	{
		bg.color = new Color(0, 0, 0, 85 / 255f);
	}

	public abstract void Fresh();
}
