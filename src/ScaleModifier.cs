/*
 * Stretches a tk2d sprite's vertical scale once at start, by how the screen's height-to-width
 * ratio compares with a 1280 by 690 reference.
 */
using UnityEngine;

public class ScaleModifier : MonoBehaviour
{
	private static float BASE_WIDTH = 1280f;

	private static float BASE_HEIGHT = 690f;

	private tk2dSprite mSprite;

	private float baseRatio;

	private float percentScale;

	private void Start()
	{
		mSprite = GetComponent<tk2dSprite>();
		setScale();
	}

	private void setScale()
	{
		// For example, 1920×1080 gives 1280×1080 / (690×1920) ≈ 1.04, about 4% taller.
		baseRatio = (BASE_WIDTH * Screen.height) / (BASE_HEIGHT * Screen.width);
		mSprite.scale = new Vector3(mSprite.scale.x, mSprite.scale.y * baseRatio, mSprite.scale.z);
	}
}
