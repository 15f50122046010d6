// Stand-in for NGUI's UIAtlas: the sprite sheet a sprite is cut from. Only its material is called.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material mMaterial;

	public Material spriteMaterial
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}
}
